using UnityEngine;

/// <summary>
/// Mission checks: each sets the mission's advancement and tells whether its goal is reached.
/// </summary>
public static class FPM {
	public static bool checkHeight(MissionSlot slot) {
		return FPI.instance.checkHeight(slot);
	}

	public static bool checkHeightBeforeTime(MissionSlot slot) {
		return FPI.instance.checkHeightBeforeTime(slot);
	}

	public static bool checkSpeed(MissionSlot slot) {
		return set(slot, (int)GameMaster.helper.globalSpeed);
	}

	/// <summary>
	/// The run's gold (distance and coins) added to advParam1, the advancement the run began with.
	/// </summary>
	public static bool checkGold(MissionSlot slot) {
		GameHelper h = GameMaster.helper;
		return set(slot, slot.mission.advParam1 + (int)h.currentDist + h.goldGiven + h.goldGiven2);
	}

	public static bool checkHeightWhereIFell(MissionSlot slot) {
		return set(slot, (int)(GameMaster.helper.currentDist - GameMaster.helper.currentDistWhereIFell));
	}

	/// <summary>
	/// Counts updates; the "dash" reset sets it back to zero.
	/// </summary>
	public static bool checkDash(MissionSlot slot) {
		return set(slot, slot.mission.advancement + 1);
	}

	public static bool checkTimeBossKill(MissionSlot slot) {
		return set(slot, GameMaster.helper.realTime <= slot.mission.goalParam1 ? 1 : 0);
	}

	static bool set(MissionSlot slot, int advancement) {
		slot.mission.advancement = advancement;
		return advancement >= slot.mission.goal;
	}
}
