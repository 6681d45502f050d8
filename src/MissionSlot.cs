using UnityEngine;

public class MissionSlot {
	public MissionVO mission;
	/// <summary>
	/// A disabled mission can't advance until its reset trigger or the next run.
	/// </summary>
	public bool disabled;

	public MissionSlot(MissionVO mission) {
		this.mission = mission;
	}

	public void disableMission() {
		disabled = true;
	}
}
