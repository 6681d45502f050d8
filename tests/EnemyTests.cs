/*
 * Runs the game either as a host program with a script of commands (tilt, wait, tap, press, touch,
 * show), reading its printed output and its save, or in this process through GameInProcess. Each
 * show prints the shown pages after "pages: ", so splitting on that marker gives one part per
 * show, with part 0 the text before the first. kills and lastFloor read numbers back from that
 * text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

// Jobs of the enemies: their waves, the strike, tilt steering, the bonuses, infinite mode. Alone, as
// the tests that start the game in this process set the working folder.
[CollectionDefinition("enemies", DisableParallelization = true), Collection("enemies")]
public class EnemyTests {
	// The device is held upright from the start: the steering settles its orientation on its first readings.
	const string strongRun = "tilt 0 0.2 -1; " + HostRun.strongRun;
	/// <summary>
	/// Pauses a run, goes through the shop to the quests page and ends on show, so the quests'
	/// lines are in the output.
	/// </summary>
	const string toQuests = "press pause; wait 5; tap bt_gotoShopP; wait 60; tap bt_showQuests; wait 30; show";

	/// <summary>
	/// Takes the last "m_monsters_0 n/75" in the text, the latest count of the monsters mission
	/// against its goal of 75; with no match, the index is out of range and it throws.
	/// </summary>
	static int kills(string output) {
		MatchCollection m = Regex.Matches(output, @"m_monsters_0 (\d+)/75");
		return int.Parse(m[m.Count - 1].Groups[1].Value);
	}

	[Fact]
	public void theWavesBringEnemiesIntoTheCharactersWayRunAfterRunWithoutAFault() {
		string output = HostRun.once(strongRun + "wait 2000; press pause; tap bt_showMainMenuP; wait 60; tap demoPlay; wait 200; show; touch; wait 2000; " + toQuests);
		Assert.DoesNotContain("exception:", output);
		// Part 1 starts at the show on the second run's launcher, whose mission overview gives the
		// first run's kills: 1 to 74, not yet the goal; the last count in the output, from the
		// quests page after the second run, must be higher.
		int first = kills(output.Split("pages: ")[1]);
		Assert.InRange(first, 1, 74);
		Assert.True(kills(output) > first);
	}

	[Fact]
	public void strikesSpeedTheClimbSoAStrongThrowPassesTheFirstFloorAndTheyCountForTheMissions() {
		string[] pages = HostRun.once(strongRun + "wait 8000; show; tap bt_goOnPrincess; wait 30; tap bt_goOnMissions; wait 5; tap bt_shopDebrief; wait 5; tap bt_shopDebrief; wait 60; tap bt_showQuests; wait 30; show").Split("pages: ");
		// After 8000 frames the new-princess screen is up, so the first floor was passed; part 2,
		// the quests page after the debrief, holds 1 to 74 kills.
		Assert.StartsWith("sc_newPrincess", pages[1]);
		Assert.InRange(kills(pages[2]), 1, 74);
	}

	static int lastFloor(HostRun host) {
		// With no lastFloor in the save, the group is empty and int.Parse throws.
		return int.Parse(Regex.Match(host.saved, "\"lastFloor\":(\\d+)").Groups[1].Value);
	}

	// From a fresh start: a steered first run, its debrief and a first round of upgrades with its gold;
	// then, at the next start, a steered run from the shop. Unsteered, the first run falls short.
	[Fact]
	public void aSteeredClimbFreesFloorsAndTheUpgradesItsGoldBuysLetTheNextRunFreeFurtherOnes() {
		string debrief = string.Concat(Enumerable.Repeat("tap bt_goOnPrincess; wait 30; ", 10)) + "tap bt_goOnMissions; wait 300; ";
		HostRun host = new HostRun(), still = new HostRun();
		// First run: upright start, 8000 frames of steering, the debrief, then with its gold two
		// levels each of armor, sword, boots, rocket, extraction and oil, one each of bonus and
		// luck.
		host.run(strongRun + HostRun.steered(8000) + debrief + "tap bt_shopDebrief; wait 60; tap bt_shopDebrief; wait 60; tap armor; tap armor; tap sword; tap sword; tap boots; tap boots; " +
			"tap bt_accessories; wait 30; tap rocket; tap rocket; tap bonus; tap extraction; tap extraction; tap oil; tap oil; tap luck; wait 5");
		int first = lastFloor(host);
		// The steered first run frees 1 to 3 floors.
		Assert.InRange(first, 1, 3);
		Assert.Contains("\"sword\":2,\"boots\":2,\"rocket\":2", host.saved);
		// Second start from the title through the shop, 10000 frames of steering, the roof popup
		// closed, then the debrief and a restart.
		host.run("tilt 0 0.2 -1; wait 30; tap bt_exitTitle; wait 100; tap bt_beginStartGame; wait 60; tap bt_gotoGameplay; wait 106; touch; " + HostRun.steered(10000) + "tap bt_closeMeGameplayRoof; wait 60; " + debrief + "tap bt_restartDebrief; wait 5");
		Assert.True(lastFloor(host) > first);
		// A fresh host thrown without steering ends at floor 0 or 1.
		still.run(strongRun + "wait 6000; " + debrief);
		Assert.InRange(lastFloor(still), 0, 1);
	}

	// The game's own save after a first start, its gold raised to buy every level of every upgrade.
	[Fact]
	public void withEveryUpgradeBoughtASteeredRunReachesTheLockedLastCageUnderTheRoof() {
		HostRun host = new HostRun();
		host.run(HostRun.toMenu + "tap SettingsButtonSurMainScreen; tap bt_closeSoundControls; wait 5");
		// The first start only opens and closes the settings, leaving the game's own save; its
		// gold is then rewritten to 200000 before the next start reads it.
		File.WriteAllText(Path.Combine(host.folder, "PlayerPrefs.txt"), Regex.Replace(host.saved, "\"_golds\":\\d+", "\"_golds\":200000"));
		// Six taps, each with a 30-frame wait, for each of the nine names; bt_accessories is among
		// them, between the upgrades and the accessories, and six levels are the top, as the save
		// check shows.
		string buy = string.Concat("armor sword boots bt_accessories rocket bonus extraction oil luck".Split(' ').SelectMany(i => Enumerable.Repeat("tap " + i + "; wait 30; ", 6)));
		string output = host.run("tilt 0 0.2 -1; wait 30; tap bt_exitTitle; wait 100; tap bt_beginStartGame; wait 60; " + buy + "tap bt_gotoGameplay; wait 100; touch; wait 100; tap bt_closeMeGameplay; " + HostRun.steered(9000) + "show");
		Assert.Contains("\"armor\":6,\"sword\":6,\"boots\":6,\"rocket\":6,\"bonus\":6,\"extraction\":6,\"oil\":6,\"luck\":6", host.saved);
		// pop_roof among the shown pages means the run got up to the locked last cage.
		Assert.Matches("pages: .*pop_roof", output);
	}

	[Fact]
	public void eachBonusComesAtItsRateOnTheNextEnemyAndTheStrikeThatKillsItGivesIt() {
		GameInProcess game = new GameInProcess(new HostRun().folder);
		game.wait(30);
		// Unlocks features 1, 2, 4 and 5 before the title is left.
		foreach (int floor in new[] { 1, 2, 4, 5 }) game.call("FPI", "unlockNewFeature", floor);
		game.tap("bt_exitTitle");
		game.wait(290);
		game.call("UnityEngine.Input", "setTouch", Activator.CreateInstance(game.type("UnityEngine.Vector2"), 512f, 384f));
		game.wait(70);
		game.tap("bt_closeMeGameplay");
		List<string> heard = new List<string>();
		dynamic caller = game.get("GameMaster", "caller");
		// spawnBonus passes the bonus's name; the special-wave events pass nothing, so each is
		// recorded under its event name.
		caller.Listen("spawnBonus", (Action<string>)(b => heard.Add(b)));
		foreach (string e in new[] { "spawnSpecial", "spawnSpecialFinish" }) {
			string ev = e;
			caller.Listen(ev, (Action)(() => heard.Add(ev)));
		}
		Type enemy = game.type("BasicEnemy");
		// Reads a non-public instance field of BasicEnemy by name (live, gold, bomb, horn).
		Func<string, FieldInfo> field = f => enemy.GetField(f, BindingFlags.NonPublic | BindingFlags.Instance);
		dynamic hero = game.get("MainChar", "instance");
		bool blast = false;
		// For 1500 frames every live enemy that is special or carries gold, a bomb or a horn is
		// moved onto the character to be struck; only an explosion with x above -5000 counts as a
		// blast, so one parked out of play does not.
		for (int i = 0; i < 1500; i++) {
			foreach (dynamic g in game.call("UnityEngine.PlayerLoop", "Objects")) {
				object e = g.GetComponent(enemy);
				blast |= g.name == "BombExplosion(Clone)" && g.transform.position.x > -5000;
				if (e != null && (bool)field("live").GetValue(e) && (e.GetType().Name == "SpecialEnemy" || new[] { "gold", "bomb", "horn" }.Any(f => (bool)field(f).GetValue(e)))) {
					g.transform.position = hero.transform.position;
				}
			}
			game.wait(1);
		}
		// The first six events come in this order: the gold, bombs, goodies and cor bonuses, then
		// a special wave's start and finish.
		Assert.Equal(new[] { "gold", "bombs", "goodies", "cor", "spawnSpecial", "spawnSpecialFinish" }, heard.Take(6));
		// Each gold bonus gives 50 gold, so three golds heard must mean goldGiven 150.
		Assert.Equal(50 * heard.Count(b => b == "gold"), (int)game.get("GameMaster", "helper").goldGiven);
		Assert.True(blast);
		Assert.NotNull(game.call("UnityEngine.GameObject", "Find", "Beast(Clone)"));
	}

	[Fact]
	public void infiniteModeIsLockedUntilTheStoryIsFinishedThenRunsTheInfiniteLevel() {
		// Before the story is finished, tapping bt_infinite leaves the main menu showing.
		Assert.StartsWith("sc_mainMainMenu", HostRun.once(HostRun.toMenu + "tap bt_infinite; wait 60; show").Split("pages: ")[1]);
		HostRun host = new HostRun();
		GameInProcess game = new GameInProcess(host.folder);
		game.wait(30);
		object fpi = game.get("FPI", "instance");
		// finishedStory is non-public and is called on the FPI instance of a game started in the
		// host's folder; the host run that follows starts in that same folder.
		fpi.GetType().GetMethod("finishedStory", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fpi, null);
		game.wait(3);
		string output = host.run(HostRun.toMenu + "tap bt_infinite; wait 140; touch; wait 100; tap bt_closeMeGameplay; wait 600; show");
		Assert.DoesNotContain("exception:", output);
		Assert.Contains("pages: sc_debrief", output);
		// The normal best stays 0 and the infinite best starts with a non-zero digit, so the run
		// counted toward the infinite record.
		Assert.Matches("\"bestDistanceNormal\":0,\"bestDistanceInfinite\":[1-9]", host.saved);
	}
}
