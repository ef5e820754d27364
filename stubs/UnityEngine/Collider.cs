// Stands in for part of the Unity engine: colliders (sphere, axis-aligned box), Collision, RaycastHit, LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Collider() { Physics.Hook(); }
		// Live: enabled, not destroyed, on an active object.
		internal bool Live => this != null && enabled && gameObject.activeInHierarchy;
		internal virtual bool Sphere(out Vector3 c, out float r) { c = transform.position; r = 0f; return true; }
		internal virtual void Box(out Vector3 min, out Vector3 max) { min = max = transform.position; }
		// Rigidbody on this object or an ancestor (Unity's attachedRigidbody).
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody rb = t.GetComponent<Rigidbody>(); if (rb != null) return rb; }
				return null;
			}
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;
		/// <summary>
		/// Transform scale is ignored here, unlike Unity, which scales collider size with the
		/// object.
		/// </summary>
		internal override bool Sphere(out Vector3 c, out float r) { c = transform.position + center; r = radius; return true; }
		internal override void Box(out Vector3 min, out Vector3 max) { Vector3 c = transform.position + center, e = new Vector3(radius, radius, radius); min = c - e; max = c + e; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
		internal override bool Sphere(out Vector3 c, out float r) { c = transform.position + center; r = 0f; return false; }
		internal override void Box(out Vector3 min, out Vector3 max) { Vector3 c = transform.position + center; min = c - size * 0.5f; max = c + size * 0.5f; }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public struct LayerMask
	{
		/// <summary>
		/// Unity takes layer names from the project settings, but this stub knows only this fixed
		/// table, so any other name gives -1.
		/// </summary>
		static readonly Dictionary<string, int> _layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
			{ "Player", 8 }, { "Enemy", 9 }, { "PlayerCheck", 10 }, { "EnemyCheck", 11 } };
		public static int NameToLayer(string name) => name != null && _layers.TryGetValue(name, out int l) ? l : -1;
	}
}
