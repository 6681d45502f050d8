/*
 * Runs in the shared "in process" collection, so these tests never run alongside other tests that
 * set the game's statics. The first test exercises the globalSpeed setter on an uninitialised
 * GameHelper. The second plays a full death and debrief in process, with saving switched off and
 * the run's results injected by reflection.
 */
using System;
using System.Runtime.CompilerServices;
using Xunit;

[Collection("in process")]
public class RunRuleTests {
	[Fact]
	public void speedStopsAtZeroAndAGainDropsTheShownLavaThreefoldWhileALossMovesTheDisplayAFifth() {
		GameHelper helper = (GameHelper)RuntimeHelpers.GetUninitializedObject(typeof(GameHelper));
		helper.speedMeter = (SpeedMeter)RuntimeHelpers.GetUninitializedObject(typeof(SpeedMeter));
		Lava.addedDisplaySpeed = 0;
		helper.globalSpeed = 100;
		// Going from 0 to 100 is a gain of 100: the shown lava drops three times that to -300, and
		// the display rises by the full 100.
		Assert.Equal(-300, Lava.addedDisplaySpeed);
		Assert.Equal(100, helper.addedDisplaySpeed);
		helper.globalSpeed = 50;
		Assert.Equal(-300, Lava.addedDisplaySpeed);
		// Going from 100 to 50 is a loss, so the lava is unchanged and the display falls by a
		// fifth of 50, from 100 to 90.
		Assert.Equal(90, helper.addedDisplaySpeed);
		helper.globalSpeed = -20;
		Assert.Equal(0, helper.speedMeter.curSpeed);
		// The meter stops at 0, and the display falls by a fifth of the clamped loss, 50 to 0,
		// which is 10, not a fifth of 70.
		Assert.Equal(80, helper.addedDisplaySpeed);
	}

	// A run of 523.7 m with 5 + 10 coins, 100 gold before, that passed 3 doors with floor 1 saved,
	// 600 m and 500 as the bests; then a run that passed none.
	[Fact]
	public void theDebriefAddsDistanceAndCoinsToTheGoldShowsEachNewFloorOnceAndKeepsTheBests() {
		GameInProcess game = new GameInProcess(new HostRun().folder);
		game.wait(30);
		dynamic stats = game.get("Master", "stats");
		Func<string, Type> type = ((object)stats).GetType().Assembly.GetType;
		// With canSave off, the death writes nothing to the save.
		type("StatsCentral").GetField("canSave").SetValue(null, false);
		stats.golds = 100;
		stats.lastFloor = 1;
		stats.bestDistanceNormal = 600;
		stats.bestGoldNormal = 500;
		dynamic helper = RuntimeHelpers.GetUninitializedObject(type("GameHelper"));
		helper.currentDist = 523.7f;
		helper.goldGiven = 5;
		helper.goldGiven2 = 10;
		type("GameMaster").GetField("helper").SetValue(null, helper);
		// Three doors passed make floors 2 and 3 new relative to the saved floor 1.
		type("LevelEventMonitor").GetField("numDoors").SetValue(null, 3);
		game.call("GameMaster", "died");
		// The whole metres of 523.7, which is 523, plus 5 + 10 coins, plus the 100 held before
		// give 638.
		Assert.Equal(638, game.get("FPI", "endGameGold"));
		Assert.Equal(3, game.get("FPI", "lastFloor"));
		game.wait(21);
		dynamic princess = game.call("UI", "getPage", "sc_newPrincess");
		Assert.True(princess.shown);
		// When the princess page appears, mainStats.bomb already reads 1.
		Assert.Equal(1, stats.mainStats.bomb);
		game.tap("bt_goOnPrincess");
		// The first tap moves on to the next new floor, so the page stays shown, and potionTab is
		// set by then.
		Assert.True(princess.shown);
		Assert.True(stats.potionTab);
		game.tap("bt_goOnPrincess");
		Assert.False(princess.shown);
		game.wait(300);
		// After the page closes and 300 frames pass, the outline for the third floor is full size
		// and the circle for the fourth is still at zero.
		Assert.Equal(1f, ((dynamic)game.call("UI", "getItem", "princessOutline03")).transform.localScale.x);
		Assert.Equal(0f, ((dynamic)game.call("UI", "getItem", "circle04")).transform.localScale.x);
		Assert.Equal(638, stats.golds);
		Assert.Equal(3, stats.lastFloor);
		Assert.Equal(600, stats.bestDistanceNormal);
		// The run earned 638 - 100 = 538, which beats 500 and becomes the gold best. 523.7 m is
		// below 600, so the distance best stays and only the gold record page shows.
		Assert.Equal(538, stats.bestGoldNormal);
		Assert.False(((dynamic)game.call("UI", "getPage", "distRecord")).shown);
		Assert.True(((dynamic)game.call("UI", "getPage", "goldRecord")).shown);
		// A second death with no doors passed keeps floor 3, shows no princess page and goes
		// straight to the debrief.
		type("LevelEventMonitor").GetField("numDoors").SetValue(null, 0);
		game.call("GameMaster", "died");
		game.wait(21);
		Assert.Equal(3, game.get("FPI", "lastFloor"));
		Assert.False(princess.shown);
		Assert.True(((dynamic)game.call("UI", "getPage", "sc_debrief")).shown);
	}
}
