/*
 * Copies maxSpeed and curSpeed into the Bar on the same object every frame; that Bar must exist.
 */
using UnityEngine;

public class SpeedMeter : MonoBehaviour {
	public float maxSpeed;
	public float curSpeed;

	void Update() {
		Bar bar = GetComponent<Bar>();
		bar.maxVal = maxSpeed;
		bar.curVal = curSpeed;
	}
}
