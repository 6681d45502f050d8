using UnityEngine;

public class MissionFinishedGauge : MonoBehaviour {
	public static int max;

	public static void setMax(int max) {
		MissionFinishedGauge.max = max;
	}
}
