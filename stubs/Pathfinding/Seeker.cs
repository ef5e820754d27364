// Stands in for the A* Pathfinding Project's Seeker, Path and OnPathDelegate: open ground, so a path is the straight line.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public delegate void OnPathDelegate(Path p);

	public class Path
	{
		public List<Vector3> vectorPath = new List<Vector3>();
		public bool error;
	}

	public class Seeker : MonoBehaviour
	{
		Path _path;
		OnPathDelegate _callback;

		// As in A*, the answer comes later (this seeker's next Update); a new request replaces a pending one.
		public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
		{
			_path = new Path { vectorPath = new List<Vector3> { start, end } };
			_callback = callback;
			return _path;
		}

		void Update()
		{
			if (_path == null) return;
			Path p = _path;
			OnPathDelegate cb = _callback;
			_path = null;
			_callback = null;
			if (cb != null) cb(p);
		}
	}
}
