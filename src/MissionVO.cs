/*
 * Holds one mission's data and registers it with MissionMaster as soon as it is built. The setters
 * return the mission itself so they chain, as in new MissionVO(...).Key("k").Pic("p"). They run
 * only after register has been called. Chaining on an AchievementVO returns it typed as MissionVO.
 */
using UnityEngine;
using System;

public class MissionVO {
	public string group;
	public string trigger;
	public int level;
	public string description;
	public int goal;
	public int reward;
	/// <summary>
	/// Empty rather than null when no reset trigger is set.
	/// </summary>
	public string resetTrigger = string.Empty;
	public string key;
	public string pic;
	public Func<MissionSlot,bool> missionCheck;
	public int goalParam1;
	public int advancement;
	public int advParam1;
	public bool finished;

	/// <summary>
	/// Registers itself with MissionMaster; missions of a group are listed from the first to the last.
	/// </summary>
	public MissionVO(string group, string trigger, int level, string description, int goal, int reward) {
		this.group = group;
		this.trigger = trigger;
		this.level = level;
		this.description = description;
		this.goal = goal;
		this.reward = reward;
		// The picture defaults to the group name until Pic or a subclass replaces it.
		pic = group;
		MissionMaster.register(this);
	}

	public MissionVO ResetTrigger(string resetTrigger) {
		this.resetTrigger = resetTrigger;
		return this;
	}

	public MissionVO Key(string key) {
		this.key = key;
		return this;
	}

	public MissionVO Pic(string pic) {
		this.pic = pic;
		return this;
	}

	public MissionVO MissionCheck(Func<MissionSlot,bool> missionCheck) {
		this.missionCheck = missionCheck;
		return this;
	}

	public MissionVO GoalParam1(int goalParam1) {
		this.goalParam1 = goalParam1;
		return this;
	}
}
