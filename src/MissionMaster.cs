using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Holds every mission and achievement, the active mission of each group (slots) and their progress.
/// </summary>
public static class MissionMaster {
	public static Caller caller = new Caller();
	public static bool ready;
	public static bool progressLocked;
	/// <summary>
	/// How many missions must be finished to earn the key; 70 once the boss is beaten.
	/// </summary>
	public static int currentGoal = 40;
	public static List<MissionSlot> slots = new List<MissionSlot>();
	public static List<MissionSlot> achievements = new List<MissionSlot>();
	static List<MissionVO> missions = new List<MissionVO>();
	static List<string> keys = new List<string>();

	public static void register(MissionVO mission) {
		if (mission is AchievementVO) {
			achievements.Add(new MissionSlot(mission));
		} else {
			missions.Add(mission);
		}
	}

	public static void startMissions() {
		load();
		fill();
		ready = true;
		caller.Call("Initialized");
	}

	public static MissionVO getMissionByGroup(string group) {
		MissionSlot slot = slots.Find(s => s.mission.group == group);
		return slot == null ? null : slot.mission;
	}

	public static bool noMissionEnabled {
		get { return slots.Count == 0; }
	}

	public static int finishedMissions {
		get { return missions.FindAll(m => m.finished).Count; }
	}

	public static void verifyMissions() {
		fill();
		checkGoal();
	}

	public static void unlock(string key) {
		if (!keys.Contains(key)) {
			keys.Add(key);
		}
		fill();
	}

	/// <summary>
	/// Gives the groups whose mission is finished their next one; checkGoal also tells when enough are finished.
	/// </summary>
	public static void getNewMissions(bool checkGoal) {
		foreach (MissionSlot s in slots) {
			if (s.mission.finished) {
				s.mission = next(s.mission.group);
			}
		}
		slots.RemoveAll(s => s.mission == null);
		fill();
		if (checkGoal) {
			MissionMaster.checkGoal();
		}
	}

	public static bool aMissionHasFinished() {
		return slots.Exists(s => s.mission.finished);
	}

	public static void beginGameplay() {
		foreach (MissionSlot s in slots) {
			s.disabled = false;
		}
		PuppetMaster.SetUpdate(() => trigger("update"), "missionsUpdate");
	}

	/// <summary>
	/// Advances the active missions and achievements listening to that trigger ("update" every Play frame of a run,
	/// the others from the game: swordKill, potion, ...). Achievements still advance while progressLocked (the timed boss kill).
	/// </summary>
	public static void trigger(string trigger) {
		if (!progressLocked) {
			advance(slots, trigger, "accomplished");
		}
		advance(achievements, trigger, "accomplishedAchievement");
	}

	static void advance(List<MissionSlot> list, string trigger, string ev) {
		for (int i = 0; i < list.Count; i++) {
			MissionSlot s = list[i];
			MissionVO m = s.mission;
			if (m.finished || s.disabled || m.trigger != trigger) {
				continue;
			}
			if (m.missionCheck != null ? m.missionCheck(s) : ++m.advancement >= m.goal) {
				m.finished = true;
				caller.Call(ev, i.ToString());
				if (m is AchievementVO) {
					GameCenterShell.setAchievementProgress(((AchievementVO)m).title, 1);
				} else {
					MissionMaster.trigger("completedAllMissions");
				}
			}
		}
	}

	public static void reset(string trigger) {
		foreach (MissionSlot s in slots.Concat(achievements)) {
			if (s.mission.resetTrigger == trigger && !s.mission.finished) {
				s.mission.advancement = s.mission.advParam1 = 0;
				s.disabled = false;
			}
		}
	}

	/// <summary>
	/// New game: every mission and achievement back to zero, the keys locked again.
	/// </summary>
	public static void resetAll() {
		foreach (MissionVO m in all) {
			m.advancement = m.advParam1 = 0;
			m.finished = false;
		}
		keys.Clear();
		currentGoal = 40;
		slots.Clear();
		fill();
	}

	public static void retroCheckAchievements() {
		foreach (MissionSlot s in achievements) {
			GameCenterShell.setAchievementProgress(((AchievementVO)s.mission).title, s.mission.finished ? 1 : (float)s.mission.advancement / s.mission.goal);
		}
	}

	/// <summary>
	/// One key a mission ("m:" + description) holding "advancement;finished", plus the unlocked keys and the goal.
	/// </summary>
	public static void save() {
		foreach (MissionVO m in all) {
			PlayerPrefs.SetString("m:" + m.description, m.advancement + ";" + (m.finished ? 1 : 0));
		}
		PlayerPrefs.SetString("missionKeys", string.Join(";", keys.ToArray()));
		PlayerPrefs.SetString("missionGoal", currentGoal.ToString());
		PlayerPrefs.Save();
	}

	static void load() {
		foreach (MissionVO m in all) {
			if (PlayerPrefs.HasKey("m:" + m.description)) {
				string[] v = PlayerPrefs.GetString("m:" + m.description).Split(';');
				m.advancement = int.Parse(v[0]);
				m.finished = v[1] == "1";
			}
		}
		if (PlayerPrefs.HasKey("missionKeys")) {
			keys = new List<string>(PlayerPrefs.GetString("missionKeys").Split(new char[]{';'}, StringSplitOptions.RemoveEmptyEntries));
			currentGoal = int.Parse(PlayerPrefs.GetString("missionGoal"));
		}
	}

	static IEnumerable<MissionVO> all {
		get { return missions.Concat(achievements.Select(s => s.mission)); }
	}

	static MissionVO next(string group) {
		return missions.Find(m => m.group == group && !m.finished && (m.key == null || keys.Contains(m.key)));
	}

	/// <summary>
	/// Adds a slot for each group that has none and whose first unfinished mission is unlocked.
	/// </summary>
	static void fill() {
		foreach (MissionVO m in missions) {
			if (getMissionByGroup(m.group) == null && next(m.group) == m) {
				slots.Add(new MissionSlot(m));
			}
		}
	}

	static void checkGoal() {
		if (finishedMissions >= currentGoal && !Master.stats.finishedMissions) {
			Master.stats.finishedMissions = true;
			StatsCentral.save();
			Master.caller.Call("MissionsFinished");
		}
		if (finishedMissions == missions.Count && !Master.stats.finishedAllMissions) {
			Master.stats.finishedAllMissions = true;
			StatsCentral.save();
			Master.caller.Call("AllMissionsFinished");
		}
	}
}
