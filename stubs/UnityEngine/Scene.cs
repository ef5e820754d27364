// Stands in for part of the Unity engine: the loaded scene, its message dispatch and its timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		internal sealed class Timer
		{
			public Object Target; public string Method; public double At;
			public Timer(Object target, string method, double at) { Target = target; Method = method; At = at; }
		}

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static readonly List<Timer> Invokes = new List<Timer>();
		internal static readonly List<Timer> Destroys = new List<Timer>();
		internal static bool InFrame;
		static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

		internal static bool Live(GameObject g) { return g._inScene && !g._destroyed && g.activeInHierarchy; }

		internal static void Enter(GameObject g)
		{
			Mark(g);
			if (Live(g)) Propagate(g, true);
		}

		static void Mark(GameObject g)
		{
			g._inScene = true;
			Objects.Add(g);
			foreach (var t in g.transform._children) Mark(t.gameObject);
		}

		// g became active (or inactive) in the hierarchy: Awake/OnEnable (or OnDisable) down the active part.
		internal static void Propagate(GameObject g, bool on)
		{
			foreach (var c in g._components.ToArray())
			{
				if (Live(g) != on) return;
				if (c is MonoBehaviour mb && !mb._destroyed) mb.Activated(on);
			}
			foreach (var t in g.transform._children.ToArray())
				if (t.gameObject._active) Propagate(t.gameObject, on);
		}

		internal static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (var g in Objects.ToArray())
				foreach (var c in g._components.ToArray())
					if (c is MonoBehaviour mb && !mb._destroyed) yield return mb;
		}

		internal static void CallAll(string method)
		{
			foreach (var mb in Behaviours()) if (mb._isOn && mb._started) Call(mb, method);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (_methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
			return _methods[(type, name)] = m;
		}

		// Calls a message by name (any access); a returned IEnumerator runs as a coroutine. false: no such method.
		internal static bool Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return true;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (var c in Coroutines.ToArray())
				if (ReferenceEquals(c._owner, owner) && (match == null || match(c))) c.Finish();
		}

		internal static void DestroyNow(Object obj)
		{
			// A Transform passed here falls to the last branch and is only marked destroyed,
			// unlike Unity, which refuses to destroy a Transform and logs an error.
			if (obj._destroyed) return;
			if (obj is GameObject g)
			{
				if (Live(g)) Propagate(g, false);
				Kill(g);
				if (g.transform._parent != null) RemoveRef(g.transform._parent._children, g.transform);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb) mb.Destroyed();
				c._destroyed = true;
				RemoveRef(c.gameObject._components, c);
			}
			else obj._destroyed = true;
		}

		static void Kill(GameObject g)
		{
			foreach (var c in g._components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb._destroyed) mb.Destroyed();
				c._destroyed = true;
			}
			foreach (var t in g.transform._children.ToArray()) Kill(t.gameObject);
			g._destroyed = true;
			RemoveRef(Objects, g);
		}

		// Unity's == makes destroyed objects equal to each other, so lists of them are searched by reference.
		internal static void RemoveRef<T>(List<T> list, T item) where T : class
		{
			int i = list.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0) list.RemoveAt(i);
		}

		/// <summary>
		/// Only marks objects and components destroyed and drops coroutines and timers; no
		/// OnDisable or OnDestroy is sent, unlike Unity, which sends both to the behaviours of a
		/// scene it unloads.
		/// </summary>
		internal static void Clear()
		{
			foreach (var g in Objects)
			{
				g._destroyed = true;
				foreach (var c in g._components) c._destroyed = true;
			}
			Objects.Clear();
			foreach (var c in Coroutines) c._done = true;
			Coroutines.Clear();
			Invokes.Clear();
			Destroys.Clear();
		}

		// Runs the timers of `list` that are due.
		internal static void RunDue(List<Timer> list, bool invoke)
		{
			foreach (var t in list.ToArray())
			{
				if (Time._time < t.At - 1e-6 || !list.Remove(t)) continue;
				if (t.Target == null) continue;
				if (invoke) Call((MonoBehaviour)t.Target, t.Method); else DestroyNow(t.Target);
			}
		}
	}
}
