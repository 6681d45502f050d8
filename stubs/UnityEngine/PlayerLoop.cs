// Stand-in for the Unity engine (UnityEngine): the frame loop, script messages, copies, destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public static class PlayerLoop {
		internal const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Object> destroys = new List<Object>();
		internal static string level;
		static int building;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static Dictionary<string, Type> types = new Dictionary<string, Type>();

		/// <summary>
		/// Each frame runs FixedUpdate exactly once whenever timeScale is above zero, where Unity
		/// runs it zero or more times by elapsed time. Triggers are checked after Update rather
		/// than in the physics step before it, and LateUpdate is never called.
		/// </summary>
		public static void Frame() {
			for (bool any = true; any; ) {
				any = false;
				// Start's return value is dropped, so a Start written as an IEnumerator runs none
				// of its body here. Unity would start it as a coroutine.
				foreach (MonoBehaviour b in Behaviours()) if (Live(b) && !b.started) { b.started = any = true; Call(b, "Start"); }
			}
			if (Time.timeScale > 0) foreach (MonoBehaviour b in Behaviours()) if (Live(b) && b.started) Call(b, "FixedUpdate");
			foreach (MonoBehaviour b in Behaviours()) if (Live(b) && b.started) Call(b, "Update");
			Triggers();
			Input.EndFrame();
			while (destroys.Count > 0) {
				Object o = destroys[0];
				destroys.RemoveAt(0);
				DestroyNow(o);
			}
			if (level != null) {
				string l = level;
				level = null;
				foreach (GameObject g in roots.ToArray()) if (!g.keep) DestroyNow(g);
				LoadScene(l);
			}
		}

		public static List<GameObject> Objects() {
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject g in roots.ToArray()) Walk(g.transform, l);
			return l;
		}
		static void Walk(Transform t, List<GameObject> l) {
			l.Add(t.gameObject);
			foreach (Transform c in t.children) Walk(c, l);
		}
		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (GameObject g in Objects()) foreach (Component c in g.comps) if (c is MonoBehaviour b) l.Add(b);
			return l;
		}
		static bool Live(MonoBehaviour b) { return b.awoken && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static MethodInfo Method(Type type, string name) {
			if (!methods.TryGetValue((type, name), out MethodInfo mi)) {
				int n = name == "OnTriggerEnter" ? 1 : 0;
				for (Type t = type; t != null && mi == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(Declared)) if (m.Name == name && m.GetParameters().Length == n) { mi = m; break; }
				methods[(type, name)] = mi;
			}
			return mi;
		}
		static void Call(Component c, string name, object arg = null) {
			Invoke(Method(c.GetType(), name), c, arg == null ? null : new object[] { arg });
		}
		static void Invoke(MethodInfo mi, object target, object[] args) {
			if (mi == null) return;
			try {
				mi.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Console.WriteLine("exception: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
				Console.Error.WriteLine(e.InnerException);
			}
		}

		internal static void Send(GameObject g, string name, bool hasValue, object value, SendMessageOptions options) {
			bool found = false;
			if (g.activeInHierarchy) foreach (Component c in g.comps.ToArray()) {
				if (!(c is MonoBehaviour)) continue;
				MethodInfo mi = null;
				for (Type t = c.GetType(); t != null && mi == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(Declared)) {
						if (m.Name != name) continue;
						ParameterInfo[] p = m.GetParameters();
						if (p.Length == 1 && hasValue && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) { mi = m; break; }
						if (p.Length == 0 && mi == null) mi = m;
					}
				if (mi == null) continue;
				found = true;
				Invoke(mi, c, mi.GetParameters().Length == 0 ? null : new[] { value });
			}
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Wake(GameObject g) {
			if (building > 0 || !g.activeInHierarchy) return;
			foreach (Component c in g.comps.ToArray())
				if (!c.awoken && !c.destroyed && g.activeInHierarchy) {
					c.awoken = true;
					if (c is MonoBehaviour) Call(c, "Awake");
				}
			foreach (Transform t in g.transform.children.ToArray()) Wake(t.gameObject);
		}

		/// <summary>
		/// Overlapping bounds alone fire OnTriggerEnter here, with no rigidbody required and no
		/// OnTriggerStay or OnTriggerExit, unlike Unity's physics.
		/// </summary>
		static void Triggers() {
			List<Collider> cols = new List<Collider>();
			List<Bounds> bounds = new List<Bounds>();
			foreach (GameObject g in Objects())
				if (g.activeInHierarchy) foreach (Component c in g.comps) if (c is Collider k && k.enabled) { cols.Add(k); bounds.Add(k.bounds); }
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> enter = new List<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++) {
					Collider a = cols[i], b = cols[j];
					if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject || !bounds[i].Intersects(bounds[j])) continue;
					(Collider, Collider) p = a.id < b.id ? (a, b) : (b, a);
					now.Add(p);
					if (!touching.Contains(p)) enter.Add(p);
				}
			touching = now;
			foreach ((Collider a, Collider b) in enter) {
				Trigger(a, b);
				Trigger(b, a);
			}
		}
		static void Trigger(Collider c, Collider other) {
			if (!c || !other || !c.gameObject.activeInHierarchy) return;
			foreach (Component m in c.gameObject.comps.ToArray()) if (m is MonoBehaviour && !m.destroyed) Call(m, "OnTriggerEnter", other);
		}

		internal static void DestroyNow(Object o) {
			if (!o) return;
			if (o is GameObject g) {
				foreach (Transform t in g.transform.children.ToArray()) DestroyNow(t.gameObject);
				foreach (Component c in g.comps.ToArray()) {
					if (c is MonoBehaviour && c.awoken) Call(c, "OnDestroy");
					c.destroyed = true;
				}
				g.destroyed = true;
				g.transform.Detach();
			} else if (!(o is Transform)) {
				Component c = (Component)o;
				if (c is MonoBehaviour && c.awoken) Call(c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.comps.Remove(c);
			}
		}

		internal static Type FindType(string name) {
			if (!types.TryGetValue(name, out Type t)) {
				foreach (Type x in typeof(PlayerLoop).Assembly.GetTypes())
					if (typeof(Component).IsAssignableFrom(x) && (x.FullName == name || (x.Name == name && t == null))) t = x;
				types[name] = t;
			}
			return t;
		}

		internal static void LoadScene(string name) {
			string f = Path.Combine(AppContext.BaseDirectory, "Scenes", name + ".txt");
			if (!File.Exists(f)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded");
				return;
			}
			foreach (GameObject g in Build(f, false)) Wake(g);
		}
		internal static List<GameObject> Build(string file, bool template) {
			building++;
			try {
				return SceneList.Build(File.ReadAllLines(file), file, template);
			} finally {
				building--;
			}
		}

		internal static Object Instantiate(Object original) {
			GameObject src = original as GameObject ?? ((Component)original).gameObject, copy;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> made = new List<Component>();
			building++;
			try {
				copy = Clone(src, null, map, made);
				copy._name += "(Clone)";
				roots.Add(copy);
				foreach (Component c in made) CopyFields(c, map[c], typeof(Component), map);
			} finally {
				building--;
			}
			Wake(copy);
			return (Object)map[original];
		}
		static GameObject Clone(GameObject s, Transform parent, Dictionary<object, object> map, List<Component> made) {
			GameObject g = new GameObject(s._name, false) { active = s.active, layer = s.layer };
			Transform t = g.transform, st = s.transform;
			map[s] = g;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			if (parent != null) t.Attach(parent);
			foreach (Component c in s.comps) {
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = g;
				g.comps.Add(n);
				map[c] = n;
				made.Add(c);
			}
			foreach (Transform ch in st.children) Clone(ch.gameObject, t, map, made);
			return g;
		}
		static void CopyFields(object src, object dst, Type stop, Dictionary<object, object> map) {
			for (Type t = src.GetType(); t != stop && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Copy(f.GetValue(src), map, out object v)) f.SetValue(dst, v);
		}
		static bool Copy(object v, Dictionary<object, object> map, out object r) {
			r = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			if (v is Object o) {
				if (map.TryGetValue(o, out object m)) r = m;
				return true;
			}
			Type t = v.GetType();
			if (v is Array a) {
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, out object e) ? e : a.GetValue(i), i);
				r = n;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) n.Add(Copy(x, map, out object e) ? e : x);
				r = n;
				return true;
			}
			if (v is Delegate || !t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly != typeof(Object).Assembly) return false;
			r = RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, r, typeof(object), map);
			return true;
		}
	}

	public static class Application {
		public static int targetFrameRate;
		/// <summary>
		/// This is always English here, unlike Unity, which reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static void Quit() {
			PlayerPrefs.Flush();
			Console.WriteLine("quit");
			Console.Out.Flush();
			Environment.Exit(0);
		}
		/// <summary>
		/// This only prints the address, where Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("url: " + url); }
		public static void LoadLevel(string name) { PlayerLoop.level = name; }
		public static void LoadLevelAdditive(string name) { PlayerLoop.LoadScene(name); }
	}

	public static class Resources {
		static Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
		public static Object Load(string path) {
			if (!loaded.TryGetValue(path, out GameObject g)) {
				string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
				List<GameObject> l = File.Exists(f) ? PlayerLoop.Build(f, true) : null;
				loaded[path] = g = l != null && l.Count > 0 ? l[0] : null;
			}
			return g;
		}
		/// <summary>
		/// This does nothing here, while Unity frees unused assets and returns an operation to wait
		/// on.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Time {
		public static float timeScale = 1;
		/// <summary>
		/// This is a fixed sixtieth of a second scaled by timeScale, where Unity measures the real
		/// time of the last frame.
		/// </summary>
		public static float deltaTime { get { return timeScale / 60f; } }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}
}
