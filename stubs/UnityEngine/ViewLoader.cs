// Stands in for Unity's prefab assets: builds a GameObject hierarchy from a .view text file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// One line per object, root first:  <path> | <Component> [member=value ...] | @ active=false layer=Enemy
	// Values: number, true/false, text (\s for a space), Vector3 as 1,2,3, enum name, lists as a,b,c;
	// a UnityEngine.Object member takes a path of this view (Root/Child) or else a Resources path;
	// a member of a nested serializable field as field.member.
	internal static class ViewLoader
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static Dictionary<string, Type> _types;

		internal static GameObject Load(string file)
		{
			var byPath = new Dictionary<string, GameObject>();
			var all = new List<GameObject>();
			var sets = new List<(object target, string member, string value, int line)>();
			string[] lines = File.ReadAllLines(file);
			for (int n = 1; n <= lines.Length; n++)
			{
				string line = lines[n - 1].Trim();
				if (line.Length == 0 || line[0] == '#') continue;
				string[] parts = line.Split('|');
				string path = parts[0].Trim();
				int slash = path.LastIndexOf('/');
				var go = new GameObject(path.Substring(slash + 1), false);
				if (all.Count > 0)
				{
					if (slash < 0 || !byPath.TryGetValue(path.Substring(0, slash), out GameObject parent)) throw Error(file, n, "no parent for " + path);
					go.transform._parent = parent.transform;
					parent.transform._children.Add(go.transform);
				}
				byPath[path] = go;
				all.Add(go);
				for (int i = 1; i < parts.Length; i++)
				{
					string[] tokens = parts[i].Split(' ', StringSplitOptions.RemoveEmptyEntries);
					if (tokens.Length == 0) continue;
					object target = tokens[0] == "@" ? go : tokens[0] == "Transform" ? go.transform
						: go.AddComponent(FindType(tokens[0]) ?? throw Error(file, n, "no component type " + tokens[0]));
					foreach (string token in tokens.Skip(1))
					{
						int eq = token.IndexOf('=');
						if (eq <= 0) throw Error(file, n, "not member=value: " + token);
						sets.Add((target, token.Substring(0, eq), token.Substring(eq + 1), n));
					}
				}
			}
			foreach (var s in sets)
			{
				try { Set(s.target, s.member, s.value, byPath); }
				catch (Exception e) when (!(e is FormatException)) { throw Error(file, s.line, s.member + "=" + s.value + ": " + e.Message); }
			}
			var none = new Dictionary<Object, Object>();
			foreach (var go in all)
				foreach (var c in go._components)
					if (!(c is Transform)) Object.CopyFields(c, c, none, 0);
			return all.Count > 0 ? all[0] : null;
		}

		static Exception Error(string file, int line, string message) { return new FormatException(file + ":" + line + ": " + message); }

		static void Set(object target, string member, string value, Dictionary<string, GameObject> byPath)
		{
			if (target is GameObject go && member == "active") { go._active = bool.Parse(value); return; }
			if (target is GameObject g && member == "layer") { g.layer = int.TryParse(value, out int l) ? l : LayerMask.NameToLayer(value); return; }
			int dot = member.IndexOf('.');
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(dot > 0 ? member.Substring(0, dot) : member, Members);
				if (f != null && dot > 0) { Set(f.GetValue(target), member.Substring(dot + 1), value, byPath); return; }
				if (f != null) { f.SetValue(target, Parse(f.FieldType, value, byPath)); return; }
				PropertyInfo p = t.GetProperty(member, Members);
				if (p != null && p.CanWrite) { p.SetValue(target, Parse(p.PropertyType, value, byPath)); return; }
			}
			throw new MissingMemberException(target.GetType().Name, member);
		}

		static object Parse(Type t, string v, Dictionary<string, GameObject> byPath)
		{
			if (t == typeof(string)) return v.Replace("\\s", " ");
			if (t == typeof(Vector3))
			{
				float[] p = v.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
				return new Vector3(p[0], p[1], p[2]);
			}
			if (t.IsEnum) return Enum.Parse(t, v, true);
			if (typeof(Object).IsAssignableFrom(t)) return Ref(t, v, byPath);
			Type et = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			if (et == null) return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
			string[] items = v.Length == 0 ? new string[0] : v.Split(',');
			IList list = t.IsArray ? Array.CreateInstance(et, items.Length) : (IList)Activator.CreateInstance(t);
			for (int i = 0; i < items.Length; i++)
				if (t.IsArray) list[i] = Parse(et, items[i], byPath); else list.Add(Parse(et, items[i], byPath));
			return list;
		}

		static Object Ref(Type t, string v, Dictionary<string, GameObject> byPath)
		{
			if (v == "null") return null;
			bool component = typeof(Component).IsAssignableFrom(t);
			Object found = byPath.TryGetValue(v, out GameObject go) ? go : Resources.Load(v, component ? typeof(GameObject) : t);
			if (found == null) throw new FormatException("no object or resource " + v);
			if (!component) return found;
			return ((GameObject)found).GetComponent(t) ?? throw new FormatException("no " + t.Name + " on " + v);
		}

		// Component types by short or full name, in the assemblies that build on the stand-ins.
		static Type FindType(string name)
		{
			for (int pass = 0; pass < 2; pass++)
			{
				if (_types == null)
				{
					_types = new Dictionary<string, Type>();
					Assembly stubs = typeof(Object).Assembly;
					foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
						if (asm == stubs || asm.GetReferencedAssemblies().Any(r => r.Name == stubs.GetName().Name))
							foreach (var t in asm.GetTypes())
								if (typeof(Component).IsAssignableFrom(t)) { _types.TryAdd(t.Name, t); _types.TryAdd(t.FullName, t); }
				}
				if (_types.TryGetValue(name, out Type found)) return found;
				if (pass == 1) break;
				// A game assembly may not be loaded yet: load what the loaded assemblies reference, then look again.
				foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
					foreach (var r in asm.GetReferencedAssemblies())
						try { Assembly.Load(r); } catch (Exception) { }
				_types = null;
			}
			return null;
		}
	}
}
