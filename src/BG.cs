/*
 * Switches every active child sprite to "bg" plus a name, so "night" gives "bgnight", and sets the
 * colour of GameHelper.bgColor.
 */
using UnityEngine;

public class BG : MonoBehaviour {
	public void setBG(string name) {
		foreach (tk2dSprite s in GetComponentsInChildren<tk2dSprite>()) {
			s.SetSprite("bg" + name);
		}
	}

	public void setColor(Color color) {
		GameHelper.bgColor.color = color;
	}
}
