// Stand-in for the Unity engine (UnityEngine): reads the plain scene lists (Scenes/*.txt, Resources/*.txt) into objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine {
	static class SceneList {
		static readonly Regex key = new Regex(@"\s+([A-Za-z_]\w*)=");

		internal static List<GameObject> Build(string[] lines, string file, bool template) {
			List<GameObject> made = new List<GameObject>();
			List<Transform> stack = new List<Transform>();
			Dictionary<string, GameObject> names = new Dictionary<string, GameObject>();
			List<(object target, string key, string value, bool quoted, int line)> sets = new List<(object, string, string, bool, int)>();
			int n = 0;
			try {
				for (n = 1; n <= lines.Length; n++) {
					string l = lines[n - 1], t = l.TrimStart(' ');
					if (t.Trim().Length == 0 || t[0] == '#') continue;
					int depth = (l.Length - t.Length) / 2;
					if (depth > stack.Count) throw new FormatException("indent too deep");
					stack.RemoveRange(depth, stack.Count - depth);
					List<string> parts = Split(t);
					string name = parts[0].Trim();
					GameObject g = new GameObject(name.TrimStart('-').Trim(), false) { active = !name.StartsWith("-") };
					if (depth > 0) g.transform.Attach(stack[depth - 1]);
					else {
						made.Add(g);
						if (template) g.template = true;
						else PlayerLoop.roots.Add(g);
					}
					stack.Add(g.transform);
					names.TryAdd(g._name, g);
					for (int i = 1; i < parts.Count; i++) {
						string s = parts[i].Trim();
						Match m = key.Match(s);
						string type = m.Success ? s.Substring(0, m.Index) : s;
						object target = type == "GameObject" ? g : type == "Transform" ? g.transform : (object)g.AddComponent(PlayerLoop.FindType(type) ?? throw new FormatException("no component class " + type));
						while (m.Success) {
							int v = m.Index + m.Length, e;
							string value;
							bool quoted = v < s.Length && s[v] == '"';
							if (quoted) {
								e = s.IndexOf('"', v + 1);
								value = s.Substring(v + 1, e - v - 1);
								e++;
							} else {
								Match next = key.Match(s, v);
								e = next.Success ? next.Index : s.Length;
								value = s.Substring(v, e - v).Trim();
							}
							sets.Add((target, m.Groups[1].Value, value, quoted, n));
							m = key.Match(s, e);
						}
					}
				}
				foreach (var s in sets) {
					n = s.line;
					Set(s.target, s.key, s.value, s.quoted, names);
				}
			} catch (Exception e) {
				throw new FormatException(file + ":" + n + ": " + e.Message, e);
			}
			return made;
		}

		static List<string> Split(string s) {
			List<string> l = new List<string>();
			bool q = false;
			int start = 0;
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '"') q = !q;
				else if (s[i] == '|' && !q) {
					l.Add(s.Substring(start, i - start));
					start = i + 1;
				}
			}
			l.Add(s.Substring(start));
			return l;
		}

		static void Set(object target, string name, string value, bool quoted, Dictionary<string, GameObject> names) {
			if (target is GameObject go && name == "layer") {
				go.layer = int.TryParse(value, out int layer) ? layer : LayerMask.NameToLayer(value);
				return;
			}
			for (Type t = target.GetType(); t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(name, PlayerLoop.Declared);
				if (f != null) {
					f.SetValue(target, Value(value, f.FieldType, quoted, names));
					return;
				}
				PropertyInfo p = t.GetProperty(name, PlayerLoop.Declared);
				if (p != null && p.CanWrite) {
					p.SetValue(target, Value(value, p.PropertyType, quoted, names));
					return;
				}
			}
			throw new FormatException("no field " + name + " on " + target.GetType().Name);
		}

		static object Value(string s, Type t, bool quoted, Dictionary<string, GameObject> names) {
			Type item = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			if (item != null) {
				string[] parts = s.Length == 0 ? new string[0] : s.Split(';');
				IList l = t.IsArray ? Array.CreateInstance(item, parts.Length) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < parts.Length; i++) {
					object v = Value(parts[i].Trim(), item, false, names);
					if (t.IsArray) l[i] = v;
					else l.Add(v);
				}
				return l;
			}
			if (!quoted && s.StartsWith("@")) {
				if (!names.TryGetValue(s.Substring(1), out GameObject g)) throw new FormatException("no object " + s);
				if (t.IsAssignableFrom(typeof(GameObject))) return g;
				return g.GetComponent(t) ?? throw new FormatException(s + " has no " + t.Name);
			}
			if (t == typeof(string)) return s;
			if (t.IsEnum) return Enum.Parse(t, s, true);
			if (t == typeof(bool)) return bool.Parse(s);
			if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color)) {
				float[] v = Array.ConvertAll(s.Split(','), x => float.Parse(x.Trim(), CultureInfo.InvariantCulture));
				float z = v.Length > 2 ? v[2] : 0;
				if (t == typeof(Vector2)) return new Vector2(v[0], v[1]);
				if (t == typeof(Vector3)) return new Vector3(v[0], v[1], z);
				return new Color(v[0], v[1], z, v.Length > 3 ? v[3] : 1);
			}
			return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
		}
	}
}
