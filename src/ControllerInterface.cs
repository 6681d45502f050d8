using UnityEngine;
using System.Collections.Generic;

// Key and gamepad navigation: up and down move the highlight among the touchable buttons and the
// sliders of the shown pages (of the last shown ControllerPage when one is shown), left and right
// step a highlighted slider, select presses a highlighted button. Nothing moves while frozen.
public class ControllerInterface : MonoBehaviour {
	static bool frozen;
	UI current;

	public static void freeze() {
		frozen = true;
		UI.disableAllButtons();
	}

	public static void unFreeze() {
		frozen = false;
		UI.enableAllButtons();
	}

	static int pressed(string button) {
		return Input.GetButtonDown(button) ? 1 : 0;
	}

	List<UI> items() {
		ControllerPage[] popups = GetComponentsInChildren<ControllerPage>();
		Component page = popups.Length > 0 ? popups[popups.Length - 1] : this;
		List<UI> l = new List<UI>();
		foreach (UI u in page.GetComponentsInChildren<UI>()) {
			if ((u is Button && u.collider.enabled) || u is Slider) l.Add(u);
		}
		return l;
	}

	void Update() {
		int step = pressed("down") - pressed("up");
		int side = pressed("right") - pressed("left");
		if (frozen || (step == 0 && side == 0 && pressed("select") == 0)) return;
		List<UI> l = items();
		int i = l.IndexOf(current);
		if (l.Count == 0) return;
		if (i < 0 || step != 0) {
			if (current) current.SendMessage("unhighlight", SendMessageOptions.DontRequireReceiver);
			current = l[i < 0 ? 0 : (i + step + l.Count) % l.Count];
			current.SendMessage("highlight", SendMessageOptions.DontRequireReceiver);
		} else if (side != 0) {
			current.SendMessage("Horizontal", side, SendMessageOptions.DontRequireReceiver);
		} else {
			current.SendMessage("select", 0, SendMessageOptions.DontRequireReceiver);
		}
	}
}
