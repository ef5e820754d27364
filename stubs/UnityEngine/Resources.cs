// Stands in for part of the Unity engine: Resources.Load from the Resources folder beside the program, and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		// Kinds in the order a Load without a type tries them.
		static readonly (string[] exts, Type type)[] _kinds =
		{
			(new[] { ".view" }, typeof(GameObject)),
			(new[] { ".csv", ".txt", ".json" }, typeof(TextAsset)),
			(new[] { ".wav", ".ogg", ".mp3" }, typeof(AudioClip)),
			(new[] { ".png" }, typeof(Texture2D)),
		};
		static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

		internal static void Clear() { _cache.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		// Case-insensitive path without extension; the same asset object each time. Missing: null.
		public static Object Load(string path, Type type)
		{
			string[] parts = path.Replace('\\', '/').Split('/', StringSplitOptions.RemoveEmptyEntries);
			string dir = Path.Combine(Application.dataPath, "Resources");
			for (int i = 0; i < parts.Length - 1 && dir != null; i++)
				dir = Directory.Exists(dir) ? Directory.EnumerateDirectories(dir).FirstOrDefault(d => Same(Path.GetFileName(d), parts[i])) : null;
			if (dir == null || !Directory.Exists(dir) || parts.Length == 0) return null;
			string[] files = Directory.EnumerateFiles(dir).Where(f => Same(Path.GetFileNameWithoutExtension(f), parts[parts.Length - 1])).ToArray();
			// Only .png files are tried as textures; Unity's Resources also loads other image
			// formats, such as JPEG, as Texture2D.
			foreach (var kind in _kinds)
			{
				if (!type.IsAssignableFrom(kind.type)) continue;
				string file = files.FirstOrDefault(f => kind.exts.Contains(Path.GetExtension(f).ToLowerInvariant()));
				if (file == null) continue;
				if (!_cache.TryGetValue(file, out Object asset)) _cache[file] = asset = Read(file, kind.type);
				return asset;
			}
			return null;
		}

		static bool Same(string a, string b) { return string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }

		static Object Read(string file, Type type)
		{
			// For an audio file only its name is used and its contents are never read, unlike
			// Unity, whose loaded AudioClip carries the sound data.
			string name = Path.GetFileNameWithoutExtension(file);
			Object asset;
			if (type == typeof(GameObject)) return ViewLoader.Load(file);
			if (type == typeof(TextAsset)) asset = new TextAsset { text = File.ReadAllText(file) };
			else if (type == typeof(AudioClip)) asset = new AudioClip(name);
			else
			{
				var texture = new Texture2D(2, 2);
				texture.LoadImage(File.ReadAllBytes(file));
				asset = texture;
			}
			asset.name = name;
			return asset;
		}
	}
}
