/*
 * Drives the game from standard input, one command per line, and answers on standard output. It
 * first loads the "stub" level additively and runs one frame, then reads commands until input
 * ends. The commands are: wait N runs N frames; tap NAME sends select to an active object unless
 * its collider is off; touch puts one touch at the screen centre; press NAME presses an input
 * button; tilt X Y Z sets the device tilt; show lists active pages and texts. tap, touch and press
 * each run one frame after acting, while tilt and show run none.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

static class Program {
	static void Main() {
		Application.LoadLevelAdditive("stub");
		PlayerLoop.Frame();
		string line;
		while ((line = Console.ReadLine()) != null) {
			// Splits off the first word only, so "tilt 0 -1 0" gives "tilt" and "0 -1 0"; a blank
			// line gives no words and is skipped without output.
			string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			string arg = w.Length > 1 ? w[1].Trim() : "";
			if (w.Length == 0) continue;
			// A count that does not parse falls through to the unknown-command message; zero or a
			// negative count runs no frame.
			if (w[0] == "wait" && int.TryParse(arg, out int n)) {
				for (int i = 0; i < n; i++) PlayerLoop.Frame();
			} else if (w[0] == "tap" && arg != "") {
				GameObject g = GameObject.Find(arg);
				if (g == null) Console.WriteLine("no active object " + arg);
				else if (g.GetComponent<Collider>() != null && !g.GetComponent<Collider>().enabled) Console.WriteLine("can't touch " + arg + ": its collider is off");
				else g.SendMessage("select", false, SendMessageOptions.DontRequireReceiver);
				PlayerLoop.Frame();
			} else if (w[0] == "touch" && arg == "") {
				Input.setTouch(new Vector2(Screen.width / 2f, Screen.height / 2f));
				PlayerLoop.Frame();
			} else if (w[0] == "press" && arg != "") {
				Input.pressButton(arg);
				PlayerLoop.Frame();
			} else if (w[0] == "tilt" && Tilt(arg, out Vector3 v)) {
				Input.acceleration = v;
				Sensor.gravity = v;
			} else if (w[0] == "show" && arg == "") {
				Show();
			} else {
				Console.WriteLine("unknown command: " + line);
			}
			// Flushed after every command so a reader on a pipe sees the answer before it sends
			// the next line.
			Console.Out.Flush();
		}
	}

	/// <summary>
	/// Needs exactly three numbers in invariant culture: "0.5 -1 0" gives (0.5, -1, 0), while "0,5
	/// -1 0" or only two numbers fail and leave v at zero.
	/// </summary>
	static bool Tilt(string s, out Vector3 v) {
		string[] p = s.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float[] f = new float[3];
		v = Vector3.zero;
		if (p.Length != 3) return false;
		for (int i = 0; i < 3; i++) if (!float.TryParse(p[i], NumberStyles.Float, CultureInfo.InvariantCulture, out f[i])) return false;
		v = new Vector3(f[0], f[1], f[2]);
		return true;
	}

	static void Show() {
		List<string> pages = new List<string>();
		List<string> texts = new List<string>();
		foreach (GameObject g in PlayerLoop.Objects()) {
			if (!g.activeInHierarchy) continue;
			if (g.GetComponent<Page>() != null) pages.Add(g.name);
			// Newlines are written as \n so each text stays on one output line, and a null text
			// prints as empty.
			foreach (tk2dTextMesh t in g.GetComponents<tk2dTextMesh>()) texts.Add("text " + g.name + ": " + (t.text ?? "").Replace("\n", "\\n"));
		}
		Console.WriteLine("pages: " + string.Join(", ", pages));
		foreach (string t in texts) Console.WriteLine(t);
	}
}
