/*
 * Builds just enough of the game without running frames: Master.start, then a GameHelper,
 * SpeedMeter and MainChar made without constructors (every field zero or null until set), then
 * LevelEventMonitor.start on the given events. Cages come from PlayerLoop.Objects; made counts
 * those that existed before, so newCages names only the cages this test added, with their broken
 * and locked marks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// Rules of the floors' monitor and of the spawners' tickets, on the game's classes in this process
// (no frames run), alone since they set the game's statics.
[CollectionDefinition("floors", DisableParallelization = true), Collection("floors")]
public class FloorRuleTests {
	GameHelper helper;
	int made;

	LevelEventMonitor monitor(int lastFloor, bool infinite, params LevelEvent[] events) {
		Master.start();
		Master.stats.lastFloor = lastFloor;
		Global.infiniteMode = infinite;
		// GetUninitializedObject skips constructors and field initializers, so nothing in these
		// objects is set but what the test sets here.
		helper = GameMaster.helper = (GameHelper)RuntimeHelpers.GetUninitializedObject(typeof(GameHelper));
		helper.speedMeter = (SpeedMeter)RuntimeHelpers.GetUninitializedObject(typeof(SpeedMeter));
		MainChar.instance = (MainChar)RuntimeHelpers.GetUninitializedObject(typeof(MainChar));
		MainChar.instance.myStats = new MainCharStatsVO();
		made = cages().Count;
		LevelEventMonitor m = new LevelEventMonitor();
		// infiniteMode is on only while start runs and is turned back off after it, so only start
		// sees infinite mode.
		m.start(events.ToList());
		Global.infiniteMode = false;
		return m;
	}

	static List<Cage> cages() {
		return PlayerLoop.Objects().Select(g => g.GetComponent<Cage>()).Where(c => c != null).ToList();
	}

	string newCages() {
		return string.Join(", ", cages().Skip(made).Select(c => c.name + (c.isBroken ? " broken" : "") + (c.isLocked ? " locked" : "")));
	}

	[Fact]
	public void eventsGoInHeightOrderAndADoorComesAhead1Point1TimesTheSpeedOthers10() {
		LevelEventMonitor m = monitor(2, false, new LevelEvent(1100), new LevelEvent(600, LevelEvent.MESSAGE), new LevelEvent(500));
		Assert.Equal(1100, helper.nextDoorHeight);
		helper.globalSpeed = 1000;
		// At speed 1000 a door fires 1100 before its height and the message 10 before: -601 is
		// short of the lowest threshold, -600 for the door at 500.
		m.checkEvents(-601);
		Assert.Equal("", newCages());
		// At 589 both doors are past their thresholds (-600 and 0), but the message at 600, due
		// only at 590, stands between them, so one cage appears, broken as it lies below saved
		// floor 2.
		m.checkEvents(589);
		Assert.Equal("cage(Clone) broken", newCages());
		m.checkEvents(590);
		Assert.Equal("cage(Clone) broken, cage(Clone) broken", newCages());
	}

	[Fact]
	public void frictionRisesSevenPercentAFloorFromTenFloorsInInfiniteModeButNotInPower() {
		LevelEventMonitor m = monitor(0, true);
		// Infinite mode with lastFloor 0 starts at 0.001 × 1.7, ten floors at 7% each; normal mode
		// starts at the base 0.001, and two changeZone calls give × 1.14.
		Assert.Equal(0.001f * 1.7f, helper.friction, 6);
		m = monitor(0, false, new LevelEvent(500));
		Assert.Equal(0.001f, helper.friction, 6);
		m.changeZone();
		m.changeZone();
		Assert.Equal(0.001f * 1.14f, helper.friction, 6);
		helper.enterPower();
		// In power the zone sets friction to 0 but is still counted, so checkFriction then gives ×
		// 1.21 for three floors.
		m.changeZone();
		Assert.Equal(0, helper.friction);
		m.checkFriction();
		Assert.Equal(0.001f * 1.21f, helper.friction, 6);
		MainChar.instance.myStats.oil = 5;
		m.checkFriction();
		// Oil 5 halves the base: 0.0005 × 1.21.
		Assert.Equal(0.0005f * 1.21f, helper.friction, 6);
	}

	[Fact]
	public void floorsBelowTheSavedOneAreBrokenAndTheTenthDoorOnIsTheMetalCageLockedUntilTheMissionsAreDone() {
		Master.start();
		Master.stats.finishedMissions = false;
		LevelEventMonitor m = monitor(2, false, new LevelEvent(500), new LevelEvent(1100), new LevelEvent(11000));
		m.checkEvents(500);
		// numDoors is set by hand before each check, so each event is judged as that door of the
		// climb: the first lies below saved floor 2 and is broken, the next is a plain cage, and
		// the tenth is the metal cage, locked while the missions are unfinished.
		LevelEventMonitor.numDoors = 2;
		m.checkEvents(1100);
		LevelEventMonitor.numDoors = 10;
		m.checkEvents(11000);
		Assert.Equal("cage(Clone) broken, cage(Clone), cageMetal(Clone) locked", newCages());
		Master.stats.finishedMissions = true;
		m = monitor(0, false, new LevelEvent(11000));
		LevelEventMonitor.numDoors = 10;
		m.checkEvents(11000);
		// With the missions finished and no floor saved, the tenth door's metal cage is neither
		// broken nor locked.
		Assert.Equal("cageMetal(Clone)", newCages());
	}

	[Fact]
	public void eachGroupHoldsItsChancesInTicketsAndTheGroupPickedHoldsOneTicketNextTime() {
		GameMaster.helper = (GameHelper)RuntimeHelpers.GetUninitializedObject(typeof(GameHelper));
		GameMaster.helper.currentLevel = new Level1();
		List<List<SVO>> waves = new List<List<SVO>> { new List<SVO> { new SVO("0-60", new string[] { "basicLv1" }) } };
		BC a = new BC(waves, 100), b = new BC(waves, 50);
		TimelineSpawner spawner = new TimelineSpawner();
		spawner.changeSpawns(new List<BC> { a, b });
		// Tickets follow each other: a with 100 chances holds 0 to 100, b with 50 holds 101 to
		// 151.
		Assert.Equal(new[] { 0, 100, 101, 151 }, new[] { a.minTicket, a.maxTicket, b.minTicket, b.maxTicket });
		Assert.Equal(1, a.curChances);
		spawner.changeSpawns(new List<BC> { a, b });
		// a, the group picked, keeps one chance: a holds 0 to 1 and b 2 to 52.
		Assert.Equal(new[] { 0, 1, 2, 52 }, new[] { a.minTicket, a.maxTicket, b.minTicket, b.maxTicket });
	}
}
