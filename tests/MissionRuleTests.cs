/*
 * Builds missions by hand, each under a group and trigger of its own so the shared static
 * MissionMaster state of one test does not reach another; getNewMissions puts the missions built
 * so far in slots, and trigger, reset and unlock then work on them by name.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using Xunit;

// Each test has missions of its own group and trigger: MissionMaster is static.
public class MissionRuleTests {
	[Fact]
	public void triggerMissionsAdvanceUnlessLockedAndTheirResetTriggerZeroesThem() {
		// Goal 5; of three triggers the locked middle one is not counted, giving 2; a reset on
		// another trigger leaves it, its own reset trigger brings it to 0.
		MissionVO m = new MissionVO("r1", "r1Kill", 0, "r1_0", 5, 0).ResetTrigger("r1Hurt");
		MissionMaster.getNewMissions(false);
		MissionMaster.trigger("r1Kill");
		MissionMaster.progressLocked = true;
		MissionMaster.trigger("r1Kill");
		MissionMaster.progressLocked = false;
		MissionMaster.trigger("r1Kill");
		Assert.Equal(2, m.advancement);
		MissionMaster.reset("r1Other");
		Assert.Equal(2, m.advancement);
		MissionMaster.reset("r1Hurt");
		Assert.Equal(0, m.advancement);
	}

	[Fact]
	public void aGroupGoesOnToItsNextMissionOnlyOnceItsKeyIsUnlocked() {
		MissionVO first = new MissionVO("r2", "r2Kill", 0, "r2_0", 1, 0);
		// The group's second mission (index 1), behind the key r2Key.
		MissionVO keyed = new MissionVO("r2", "r2Kill", 1, "r2_1", 1, 0).Key("r2Key");
		MissionMaster.getNewMissions(false);
		string accomplished = null;
		System.Action<string> heard = p => accomplished = p;
		MissionMaster.caller.Listen("accomplished", heard);
		// accomplished gets the slot number as text, which the slots check parses.
		MissionMaster.trigger("r2Kill");
		MissionMaster.caller.CancelListen("accomplished", heard);
		Assert.True(first.finished);
		Assert.Same(first, MissionMaster.slots[int.Parse(accomplished)].mission);
		MissionMaster.getNewMissions(false);
		// With the first done, the group has no mission until its key is unlocked.
		Assert.Null(MissionMaster.getMissionByGroup("r2"));
		MissionMaster.unlock("r2Key");
		Assert.Same(keyed, MissionMaster.getMissionByGroup("r2"));
	}

	[Fact]
	public void checkHeightBeforeTimeDisablesItsMissionOnceItsTimeIsOver() {
		GameMaster.helper = (GameHelper)RuntimeHelpers.GetUninitializedObject(typeof(GameHelper));
		GameMaster.helper.currentDist = 100;
		// Goal 1000 of height within 2 triggers: three updates at 100 use the time up, so reaching
		// 1000 on the fourth does not finish it and advancement stays 100; after its reset trigger
		// the count restarts and 1000 finishes it.
		MissionVO m = new MissionVO("r3", "update", 0, "r3_0", 1000, 0).MissionCheck(FPM.checkHeightBeforeTime).GoalParam1(2).ResetTrigger("r3End");
		MissionMaster.getNewMissions(false);
		for (int i = 0; i < 3; i++) MissionMaster.trigger("update");
		GameMaster.helper.currentDist = 1000;
		MissionMaster.trigger("update");
		Assert.False(m.finished);
		Assert.Equal(100, m.advancement);
		MissionMaster.reset("r3End");
		MissionMaster.trigger("update");
		Assert.True(m.finished);
	}

	// Three strikes within a second of each other (bonus level 1), then one after the run's first dash, then
	// a bomb's kill; then the speed goes over the meter's top twice.
	[Fact]
	public void quickStrikesMakeACombosBonusAndCountWithoutADashUntilOneABombCountsApartAndTheMetersTopIsTheCeiling() {
		GameHelper helper = (GameHelper)RuntimeHelpers.GetUninitializedObject(typeof(GameHelper));
		helper.speedMeter = (SpeedMeter)RuntimeHelpers.GetUninitializedObject(typeof(SpeedMeter));
		helper.speedMeter.maxSpeed = 750;
		GameMaster.mainStats = new MainCharStatsVO { bonus = 1 };
		MissionVO[] m = new[] { "noDashKill", "combo", "speedBonusGenerated", "bombKill2", "ceiling" }.Select(t => new MissionVO("r4" + t, t, 0, "r4" + t, 99, 0)).ToArray();
		MissionMaster.getNewMissions(false);
		for (int i = 0; i < 3; i++) helper.onKill("swordKill");
		// Zeroing the combo progress ends the combo, so the fourth strike starts no new one.
		helper.comboBoostProgress = 0;
		helper.dashed = true;
		helper.onKill("swordKill");
		helper.onKill("bombKill");
		Assert.Equal(6, helper.globalSpeed);
		foreach (float speed in new float[] { 750, 800, 700, 760 }) helper.globalSpeed = speed;
		// noDashKill 3: the strikes before the dash; combo 1 and speedBonusGenerated 6, equal to
		// the speed gained; bombKill2 1; ceiling 2, for 800 and 760 over the top of 750, not 750
		// itself.
		Assert.Equal(new[] { 3, 1, 6, 1, 2 }, m.Select(v => v.advancement));
	}
}
