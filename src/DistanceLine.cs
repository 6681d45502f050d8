using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The HUD's climb meter: its marker rises over height as the run nears the shown distance (the next
/// door, or further in infinite mode), beside the marks of the doors.
/// </summary>
public class DistanceLine : MonoBehaviour {
	public Transform marker;
	public float height = 300;
	public float shownDistance;
	public List<float> doors;

	public void start(float shownDistance, float minDistance, float bestDistance, float[] doors, float goal) {
		this.shownDistance = shownDistance;
		this.doors = new List<float>(doors);
	}

	public void update() {
		if (marker) {
			marker.localPosition = new Vector3(0, height * Mathf.Min(1, GameMaster.helper.currentDist / shownDistance), 0);
		}
	}

	public void updateShownDistance(float shownDistance) {
		this.shownDistance = shownDistance;
	}

	public void addDoorAndMaxDistance(float door) {
		if (!doors.Contains(door)) {
			doors.Add(door);
		}
		updateShownDistance(Mathf.Max(shownDistance, door));
	}
}
