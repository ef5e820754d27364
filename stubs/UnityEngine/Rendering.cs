// Stands in for part of the Unity engine: renderers, materials, textures, Camera and Screen (nothing is drawn).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
		public void SetColor(string prop, Color value) => _colors[prop] = value;
		public Color GetColor(string prop) => _colors.TryGetValue(prop, out Color c) ? c : new Color(1f, 1f, 1f, 1f);
		public void SetFloat(string prop, float value) => _floats[prop] = value;
		public float GetFloat(string prop) => _floats.TryGetValue(prop, out float f) ? f : 0f;
	}

	public class Renderer : Component
	{
		// Each renderer gets its own material on first use, kept outside the component's fields so copies do not share it.
		static readonly ConditionalWeakTable<Renderer, Material> _mats = new ConditionalWeakTable<Renderer, Material>();
		public Material material { get => _mats.GetValue(this, r => new Material { name = r.name + " (Instance)" }); }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public enum TextureFormat { ARGB32 = 5 }

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		// A 1x1 PNG, returned by EncodeToPNG when no image was loaded.
		static readonly byte[] _blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
		byte[] _bytes;
		public Texture2D(int width, int height) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		// Keeps the bytes; like Unity, only PNG or JPEG data loads.
		public bool LoadImage(byte[] data)
		{
			bool png = data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
			bool jpg = data != null && data.Length >= 2 && data[0] == 0xFF && data[1] == 0xD8;
			if (!png && !jpg) return false;
			_bytes = data;
			return true;
		}
		public byte[] EncodeToPNG() => (byte[])(_bytes ?? _blank).Clone();
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		// The first enabled camera on an active object.
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled && c.gameObject.activeInHierarchy) return c;
				return null;
			}
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}
}
