using UnityEngine;

// Slide offsets from the page's home localPosition; Page does the sliding.
public class Tween2PhasesPageAddon : MonoBehaviour {
	public Vector3 showStartPosition;
	public Vector3 hidePosition;
}
