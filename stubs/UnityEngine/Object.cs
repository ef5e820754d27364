// Stands in for part of the Unity engine: UnityEngine.Object (null rule, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool _destroyed;
		string _name;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o._destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && Dead(this); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, false, default, default); }

		// Copies the hierarchy, its components and their serialized field values; references into the copy are remapped.
		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return (Object)original.MemberwiseClone();
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(src, map);
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
			root.name = src.name + "(Clone)";
			root.transform._localPosition = place ? position : src.transform.position;
			root.transform._localRotation = place ? rotation : src.transform.rotation;
			Scene.Enter(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map)
		{
			var d = new GameObject(s.name, false) { layer = s.layer, _active = s._active };
			Transform st = s.transform, dt = d.transform;
			dt._localPosition = st._localPosition; dt._localRotation = st._localRotation; dt._localScale = st._localScale;
			map[s] = d; map[st] = dt;
			foreach (var c in s._components)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
				d.Attach(n);
				map[c] = n;
			}
			foreach (var child in st._children)
			{
				Transform ct = CopyTree(child.gameObject, map).transform;
				ct._parent = dt;
				dt._children.Add(ct);
			}
			return d;
		}

		// Unity's serializer rule: game scripts copy public and [SerializeField] fields; stand-in types copy all fields.
		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = dst.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (t.Assembly != typeof(Object).Assembly && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
					if (CloneValue(f.FieldType, f.GetValue(src), map, depth, out object v)) f.SetValue(dst, v);
				}
		}

		// false: the type is not serialized, the copy keeps its own initial value.
		static bool CloneValue(Type t, object v, Dictionary<Object, Object> map, int depth, out object r)
		{
			r = v;
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (v is Object o && map.TryGetValue(o, out Object m)) r = m;
				return true;
			}
			if (t == typeof(string)) { r = v ?? ""; return true; }
			if (t.IsValueType) return true;
			if (depth > 7 || typeof(Delegate).IsAssignableFrom(t)) return false;
			Type et = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			if (et != null)
			{
				var items = v as IList;
				int n = items?.Count ?? 0;
				IList list = t.IsArray ? Array.CreateInstance(et, n) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < n; i++)
				{
					object e = items[i];
					if (!CloneValue(e?.GetType() ?? et, e, map, depth + 1, out object c)) c = e;
					if (t.IsArray) list[i] = c; else list.Add(c);
				}
				r = list;
				return true;
			}
			if (!t.IsClass || t.IsAbstract || !t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly.GetName().Name.StartsWith("System")) return false;
			Type rt = v?.GetType() ?? t;
			object copy = rt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(rt, true) : RuntimeHelpers.GetUninitializedObject(rt);
			CopyFields(v ?? copy, copy, map, depth + 1);
			r = copy;
			return true;
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj != null) Scene.Destroys.Add(new Scene.Timer(obj, null, Time._time + t));
		}

		public static void DontDestroyOnLoad(Object target) { }

		public static Object FindObjectOfType(Type type)
		{
			foreach (var go in Scene.Objects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (var c in go._components) if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (var go in Scene.Objects)
			{
				if (!go.activeInHierarchy) continue;
				if (go is T g) list.Add(g);
				foreach (var c in go._components) if (c is T t) list.Add(t);
			}
			return list.ToArray();
		}
	}
}
