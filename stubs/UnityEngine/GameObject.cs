// Stands in for part of the Unity engine: GameObject (components, activation, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _active = true, _inScene;
		readonly Transform _transform;

		public int layer;
		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			_transform = new Transform();
			Attach(_transform);
			if (inScene) Scene.Enter(this);
		}

		internal void Attach(Component c)
		{
			c._gameObject = this;
			_components.Add(c);
		}

		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (_active == value) return;
			bool was = Scene.Live(this);
			_active = value;
			if (Scene.Live(this) != was) Scene.Propagate(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return _transform;
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour mb && Scene.Live(this)) mb.Activated(true);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in _components) if (c is T t) return t;
			return default;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in _components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var list = Collect<T>(includeInactive, true);
			return list.Count > 0 ? list[0] : default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Collect<T>(includeInactive, false).ToArray(); }

		List<T> Collect<T>(bool includeInactive, bool first)
		{
			var list = new List<T>();
			if (includeInactive || activeInHierarchy) Gather(this, list, includeInactive, first);
			return list;
		}

		// Depth first, the object itself first; inactive children only when asked.
		static bool Gather<T>(GameObject g, List<T> list, bool inactive, bool first)
		{
			foreach (var c in g._components)
				if (c is T t) { list.Add(t); if (first) return true; }
			foreach (var ch in g._transform._children)
				if ((inactive || ch.gameObject._active) && Gather(ch.gameObject, list, inactive, first)) return true;
			return false;
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		// Calls methodName on every behaviour of this object (enabled or not); inactive objects get no messages.
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (var c in _components.ToArray())
				if (c is MonoBehaviour mb && !mb._destroyed) received |= Scene.Call(mb, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			foreach (var g in Scene.Objects) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
	}
}
