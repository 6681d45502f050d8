// Stand-in for the Unity engine (UnityEngine): screen, input (set by the host), movies, language and saved preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {
	public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }
	public enum SystemLanguage { English, French, German, Italian, Portuguese, Spanish }
	public enum TouchPhase { Began }
	public enum FullScreenMovieControlMode { CancelOnInput, Hidden }

	public static class Screen {
		/// <summary>
		/// Fixed at 1024 by 768 here, while Unity reports the actual screen size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		static List<Touch> touches = new List<Touch>();
		static HashSet<string> buttons = new HashSet<string>();
		/// <summary>
		/// Writable here so the host can set a tilt; Unity's Input.acceleration is read-only.
		/// </summary>
		public static Vector3 acceleration { get; set; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetButtonDown(string buttonName) { return buttons.Contains(buttonName); }
		public static void setTouch(Vector2 position) { touches.Add(new Touch { position = position, phase = TouchPhase.Began }); }
		public static void pressButton(string buttonName) { buttons.Add(buttonName); }
		internal static void EndFrame() {
			touches.Clear();
			buttons.Clear();
		}
	}

	public static class Handheld {
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { Console.WriteLine("movie: " + path); }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Kept in a tab-separated text file in the working directory, while Unity uses the
		/// platform's own storage.
		/// </summary>
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> values;
		static Dictionary<string, string> all {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(file)) foreach (string l in File.ReadAllLines(file)) {
						int t = l.IndexOf('\t');
						if (t >= 0) values[Unescape(l.Substring(0, t))] = Unescape(l.Substring(t + 1));
					}
				}
				return values;
			}
		}
		public static bool HasKey(string key) { return all.ContainsKey(key); }
		public static string GetString(string key) { return all.TryGetValue(key, out string v) ? v : ""; }
		public static void SetString(string key, string value) { all[key] = value; }
		public static void Save() {
			StringBuilder s = new StringBuilder();
			foreach (KeyValuePair<string, string> p in all) s.Append(Escape(p.Key)).Append('\t').Append(Escape(p.Value)).Append('\n');
			File.WriteAllText(file, s.ToString());
		}
		internal static void Flush() { if (values != null) Save(); }
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t"); }
		static string Unescape(string s) {
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					c = s[++i];
					c = c == 'n' ? '\n' : c == 'r' ? '\r' : c == 't' ? '\t' : c;
				}
				b.Append(c);
			}
			return b.ToString();
		}
	}
}
