using UnityEngine;

/// <summary>
/// Finished missions against the number that earns the key, as a bar and a text.
/// </summary>
public class MissionFinishedGauge : MonoBehaviour {
	public static int max;
	public Bar bar;
	public tk2dTextMesh text;

	public static void setMax(int max) {
		MissionFinishedGauge.max = max;
	}

	void Update() {
		int done = System.Math.Min(MissionMaster.finishedMissions, max);
		bar.maxVal = max;
		bar.curVal = done;
		text.text = done + "/" + max;
		text.Commit();
	}
}
