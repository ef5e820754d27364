// Stands in for part of the Unity engine: PlayerPrefs (kept in memory).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { return _values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { _values[key] = value; }
		public static bool HasKey(string key) { return _values.ContainsKey(key); }
		internal static void Clear() { _values.Clear(); }
	}
}
