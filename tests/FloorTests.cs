/*
 * Starts the game in this process on one HostRun's folder with the stats set before the first
 * frame, throws, and holds the climb speed up over rounds of frames while the floor events the
 * game raises are recorded in order. start must come before launch, and launch before any climb
 * whose events are checked. The expression-bodied properties look the game up each time they are
 * read, so they always follow its current state; prefs reads the save the game wrote to that
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

// Jobs of the floors, the last cage, the boss, the story's end and the infinite doors. A throw alone
// falls short of the first floor, so the run is driven in the game's own process, the climb speed
// (GameMaster.helper.globalSpeed) held up as strikes would; alone, as the saves go to the working folder.
[Collection("floors")]
public class FloorTests {
	GameInProcess game;
	string folder = new HostRun().folder;
	dynamic stats;
	List<string> heard = new List<string>();

	/// <summary>
	/// setup runs on the stats before any frame, then 240 frames take the game from the title to
	/// the launcher.
	/// </summary>
	void start(Action<dynamic> setup) {
		game = new GameInProcess(folder);
		stats = game.get("Master", "stats");
		stats.tutoShown = true;
		setup(stats);
		game.wait(30);
		game.tap("bt_exitTitle");
		game.wait(240);
	}

	void launch() {
		game.call("UnityEngine.Input", "setTouch", Activator.CreateInstance(game.type("UnityEngine.Vector2"), 512f, 384f));
		game.wait(30);
		// heard is emptied and the listeners added at each launch, so it holds only that run's
		// floor events.
		heard.Clear();
		foreach (string e in new[] { "enterFloorCutscene", "exitFloorSimple", "exitFloorCutscene" }) {
			string ev = e;
			game.get("GameMaster", "caller").Listen(ev, (Action)(() => heard.Add(ev)));
		}
	}

	/// <summary>
	/// Up to 1000 rounds of 10 frames; with speed 0 the game keeps its own speed, otherwise the
	/// speed is set each round as strikes would. until is checked first, so a condition already
	/// true runs no frames.
	/// </summary>
	void climb(float speed, Func<bool> until) {
		for (int i = 0; i < 1000 && !until(); i++) {
			if (speed > 0) helper.globalSpeed = speed;
			game.wait(10);
		}
	}

	// Goes on through the debrief's princess and mission screens, then lets the count end.
	void debrief() {
		// 50 rounds of 20 frames, tapping whichever go-on button is found, so any number of
		// princess screens are passed.
		for (int i = 0; i < 50; i++) {
			foreach (string b in new[] { "bt_goOnPrincess", "bt_goOnMissions" }) {
				if (game.call("UnityEngine.GameObject", "Find", b) != null) game.tap(b);
			}
			game.wait(20);
		}
	}

	/// <summary>
	/// Throws when no boss is in the scene, as Find then gives null.
	/// </summary>
	dynamic boss => game.call("UnityEngine.GameObject", "Find", "bossBase(Clone)").GetComponent(game.type("BossBase"));
	string prefs => File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt"));
	dynamic helper => game.get("GameMaster", "helper");
	int doors => game.get("LevelEventMonitor", "numDoors");
	bool shown(string page) => game.call("UI", "getPage", page).shown;

	[Fact]
	public void theRocketCarriesTheCharacterIntoTheCageWhichBreaksAndABrokenCageIsPassed() {
		start(s => { });
		launch();
		climb(100, () => doors == 1);
		// The first door at speed 100 gives the entering cutscene, the simple exit and the exit
		// cutscene, in this order; friction rises 7% and the next door, 1300, is also the distance
		// the line shows.
		Assert.Equal(new[] { "enterFloorCutscene", "exitFloorSimple", "exitFloorCutscene" }, heard);
		Assert.Equal(0.001f * 1.07f, (float)helper.friction, 6);
		Assert.Equal(1300, helper.nextDoorHeight);
		Assert.Equal(1300, helper.distMeter.shownDistance);
		// Death and the debrief save lastFloor 1; on the restart that cage is broken, so it is
		// passed without the entering cutscene.
		game.get("MainChar", "instance").die();
		climb(0, () => shown("sc_newPrincess"));
		debrief();
		Assert.Equal(1, stats.lastFloor);
		game.tap("bt_restartDebrief");
		game.wait(150);
		launch();
		climb(100, () => doors == 1);
		Assert.Equal(new[] { "exitFloorSimple", "exitFloorCutscene" }, heard);
	}

	[Fact]
	public void theLockedLastCageEndsTheRunAtTheRoofTheFirstTimeThenStraightAtTheDebrief() {
		start(s => s.lastFloor = 10);
		launch();
		climb(2500, () => shown("pop_roof"));
		Assert.Equal(10, doors);
		// The ten cages give two events each, as a broken cage does; the 21st is the entering
		// cutscene of the locked cage, which brings up the roof popup once and marks roofShown.
		Assert.Equal(21, heard.Count);
		Assert.Equal("enterFloorCutscene", heard[20]);
		Assert.True(stats.roofShown);
		game.wait(35);
		game.tap("bt_closeMeGameplayRoof");
		game.wait(40);
		Assert.True(shown("sc_debrief") || shown("sc_debrief_missions"));
		Assert.False(shown("pop_roof"));
		debrief();
		game.tap("bt_restartDebrief");
		game.wait(150);
		launch();
		// roofShown is set, so the second run goes straight to the debrief with no popup.
		climb(600, () => shown("sc_debrief") || shown("sc_debrief_missions"));
		Assert.Equal(10, doors);
		Assert.False(shown("pop_roof"));
	}

	[Fact]
	public void theBossRisesAfterTheOpenedLastCageAndItsDefeatPlaysTheEnding() {
		// With the missions finished the last cage opens, and doors reaches 11 when the boss
		// appears; 200 frames later it has 1 to 9 hp, 400 frames after that it is beaten and the
		// banner is gone, then the rating popup comes 100 frames on.
		start(s => { s.lastFloor = 10; s.finishedMissions = true; });
		Assert.True(game.call("UI", "getPage", "beatBossBanner").shown);
		launch();
		climb(600, () => game.call("UnityEngine.GameObject", "Find", "bossBase(Clone)") != null);
		Assert.Equal(11, doors);
		game.wait(200);
		Assert.InRange((int)boss.hp, 1, 9);
		game.wait(400);
		Assert.False(game.call("UI", "getPage", "beatBossBanner").shown);
		Assert.True(game.get("Global", "finishedBoss"));
		Assert.True(game.get("FPI", "instance").killedBoss);
		game.wait(100);
		Assert.True(shown("pop_rategame"));
	}

	[Fact]
	public void theStoryEndsWithTheRatingThenTheDebriefThenTheMenuWithInfiniteMode() {
		start(s => { s.lastFloor = 10; s.finishedMissions = true; });
		launch();
		climb(600, () => game.call("UnityEngine.GameObject", "Find", "bossBase(Clone)") != null);
		game.wait(700);
		Assert.True(shown("pop_rategame"));
		// finishedStory and showArrows are set and already in the save while the rating is shown.
		Assert.True(stats.finishedStory && stats.showArrows);
		Assert.Contains("\"finishedStory\":true", prefs);
		game.tap("bt_closeRating");
		game.wait(30);
		Assert.True(shown("sc_debrief") || shown("sc_debrief_missions"));
		debrief();
		game.tap("bt_restartOnKilledBoss");
		game.wait(150);
		// The menu after the ending shows arrows toward infinite mode, with bt_infinite available,
		// and the mission goal of 70 is saved as a tab-separated entry.
		Assert.True(shown("sc_mainMainMenu") && shown("arrowsForInfinite"));
		Assert.True(game.call("UI", "getItem", "bt_infinite").GetComponent(game.type("Button")).available);
		Assert.Equal(70, game.get("MissionMaster", "currentGoal"));
		Assert.Contains("missionGoal\t70", prefs);
	}

	[Fact]
	public void infiniteDoorsComeAtTheInfiniteHeightsAndTheDistanceLineShowsThem() {
		// With the infinite best at 30000, the line shows doors 10000, 25000 and 45000 and reaches
		// up to 45000, the first door above that best.
		start(s => { s.alreadyPlayed = true; s.finishedStory = true; s.bestDistanceInfinite = 30000; });
		game.tap("bt_infinite");
		game.wait(150);
		launch();
		Assert.Equal(new[] { 10000f, 25000f, 45000f }, helper.distMeter.doors.ToArray());
		Assert.Equal(45000, helper.distMeter.shownDistance);
		climb(1000, () => doors == 1);
		Assert.Equal(new[] { "enterFloorCutscene", "exitFloorSimple", "exitFloorCutscene" }, heard);
		Assert.Equal(25000, helper.nextDoorHeight);
		Assert.Equal(45000, helper.distMeter.shownDistance);
		// The first infinite door adds 7% to the infinite start of × 1.7.
		Assert.Equal(0.001f * 1.77f, (float)helper.friction, 6);
		climb(1000, () => doors == 3);
		// After the third door the line gains 70000; the gaps grow 15000, 20000, 25000, each 5000
		// longer than the last.
		Assert.Equal(new[] { 10000f, 25000f, 45000f, 70000f }, helper.distMeter.doors.ToArray());
		Assert.Equal(70000, helper.distMeter.shownDistance);
	}
}
