// Stands in for part of the Unity engine: Transform (hierarchy and pose).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = new Vector3(1f, 1f, 1f);

		internal Transform() { }

		public Transform parent { get { return _parent; } }
		public int childCount { get { return _children.Count; } }
		public Transform GetChild(int index) { return _children[index]; }
		public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }

		// Keeps the world pose.
		public void SetParent(Transform p)
		{
			if (p == _parent) return;
			bool was = Scene.Live(gameObject);
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (_parent != null) Scene.RemoveRef(_parent._children, this);
			_parent = p;
			p?._children.Add(this);
			position = pos;
			rotation = rot;
			Vector3 ps = p == null ? new Vector3(1f, 1f, 1f) : p.lossyScale;
			_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			if (Scene.Live(gameObject) != was) Scene.Propagate(gameObject, !was);
		}

		// Finds a child by name, or a descendant by a path of names separated by '/'.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (var part in name.Split('/'))
			{
				t = t._children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Multiplies local scales component by component and ignores rotation, so under a rotated
		/// parent with uneven scale the result can differ from Unity's lossyScale, which takes the
		/// rotation into account.
		/// </summary>
		public Vector3 lossyScale { get { return _parent == null ? _localScale : Mul(_parent.lossyScale, _localScale); } }

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * new Vector3(0f, 0f, 1f); } set { rotation = Quaternion.LookRotation(value); } }

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.x != 0f || d.y != 0f || d.z != 0f) rotation = Quaternion.LookRotation(d);
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = _localPosition + _localRotation * Mul(_localScale, p);
			return _parent == null ? local : _parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (_parent != null) p = _parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(_localRotation) * (p - _localPosition);
			return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
		}

		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
	}
}
