/*
 * Turns the BoxCollider of every Button under this object, inactive ones included, on or off; each
 * such Button must carry a BoxCollider.
 */
using UnityEngine;

public class ControllerPage : MonoBehaviour {

	public void enable() {
		setButtons(true);
	}

	public void disable() {
		setButtons(false);
	}

	void setButtons(bool on) {
		foreach (Button b in GetComponentsInChildren<Button>(true)) {
			b.GetComponent<BoxCollider>().enabled = on;
		}
	}
}
