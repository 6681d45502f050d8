using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MissionTests {
	const string toMenu = "wait 30; tap bt_exitTitle; wait 300; show; press pause; wait 5; tap bt_gotoShopP; wait 60; ";
	static readonly string[] all = "monsters 012345,distance 012345,speed 2345,potion 12345,horn 2,hornCritter 34,hornRibble 4,hornTryoshka 4,item 12345,launch 012345,gold 012345,noFallDistance 12345,speedBonus 02345,bomb 12345,goodie 2345,ceiling 345,survival 12345"
		.Split(',').SelectMany(g => g.Split(' ')[1].Select(l => "m_" + g.Split(' ')[0] + "_" + l)).ToArray();

	// A strong first run finishes m_survival_1 (1500 frames of play), m_speedBonus_0 (3 combos) and
	// m_distance_0 (500 m) and dies within 4700 frames; its debrief opens on the new floor's screen, then
	// lists the missions.
	const string debrief = "wait 4800; tap bt_goOnPrincess; wait 5; ";
	const string toShop = debrief + "tap bt_goOnMissions; wait 5; tap bt_shopDebrief; wait 5; show; tap bt_shopDebrief; wait 60; ";

	static HostRun saved(string prefs) {
		HostRun h = new HostRun();
		File.WriteAllText(Path.Combine(h.folder, "PlayerPrefs.txt"), prefs);
		return h;
	}

	// A save the game wrote, kept in tests/data.
	static string data(string name) {
		return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", name + ".txt"));
	}

	static string finished(int n) {
		return string.Concat(all.Take(n).Select(d => "m:" + d + "\t1;1\n"));
	}

	[Fact]
	public void updateMissionsAdvanceInARunAndGoBackToZeroOnTheirResetTrigger() {
		string output = HostRun.once(HostRun.strongRun + toShop + "tap bt_showQuests; wait 30; show");
		string run = Regex.Match(output, @"distInput: (\d+) m").Groups[1].Value;
		Assert.Contains("m_gold_0 " + run + "/1500", output);
		Assert.Contains("m_noFallDistance_1 0/1000", output);
	}

	[Fact]
	public void anAccomplishedMissionThenTheAchievementItCompletesShowTheirPopupsInTurn() {
		string[] shows = saved("m:achievement_desc_03\t69;0\n").run(HostRun.strongRun + "wait 1400; show; wait 100; show; wait 150; show; wait 150; show").Split("pages: ");
		Assert.DoesNotContain("pop_mission", shows[1]);
		Assert.Contains("pop_mission", shows[2]);
		Assert.Contains("text popupText: m_survival_1\n", shows[2]);
		Assert.DoesNotContain("popupTitle", shows[2]);
		Assert.Contains("text popupTitle: CONQUEROR\ntext popupText: achievement_desc_03\n", shows[3]);
		Assert.DoesNotContain("pop_mission", shows[4]);
	}

	[Fact]
	public void pagesListTheActiveMissionsAndTheAchievementsWithTheirProgress() {
		string output = HostRun.once(toMenu + "tap bt_showQuests; wait 30; show; tap bt_showAchievements; wait 30; show");
		string[] shows = output.Split("pages: ");
		Assert.Contains("text launchRow: m_monsters_0 0/75", shows[1]);
		Assert.Contains("text missionRow9: m_survival_1 0/1500", shows[2]);
		Assert.DoesNotContain("m_monsters_1", shows[2]);
		Assert.DoesNotContain("m_bomb_1", shows[2]);
		Assert.Contains("text achievementRow5: achievement_desc_06 0/100000", shows[3]);
	}

	[Fact]
	public void theDebriefShowsTheFinishedMissionsThenGivesTheirRewardAndTheNextOnes() {
		string[] shows = HostRun.once(HostRun.strongRun + debrief + "show; tap bt_goOnMissions; wait 5; show; tap bt_shopDebrief; wait 5; show; tap bt_shopDebrief; wait 60; tap bt_showQuests; wait 30; show").Split("pages: ");
		Assert.StartsWith("sc_debrief_missions", shows[1]);
		Assert.Contains("text debriefRow: m_distance_0 500/500\ntext debriefGaugeText: 3/40\ntext debriefRow1: m_speedBonus_0 3/3\ntext debriefRow2: m_survival_1 1500/1500", shows[1]);
		Assert.StartsWith("sc_debrief,", shows[2]);
		int run = int.Parse(Regex.Match(shows[3], @"distInput: (\d+) m").Groups[1].Value);
		Assert.Contains("text text: @ " + FPI.spacify(run + 250 + 250 + 750), shows[4]);
		Assert.Contains("m_survival_2 0/10", shows[4]);
		Assert.Contains("m_distance_1 0/1000", shows[4]);
	}

	[Fact]
	public void fortyFinishedMissionsGiveTheKeyAndAllOfThemFinishTheMissions() {
		string output = saved(finished(40)).run(toMenu + "tap bt_showQuests; wait 30; show; tap bt_showMainMenu; wait 60; show");
		Assert.Matches("pages: .*sc_newKey", output);
		Assert.Contains("text missionsGaugeText: 40/40", output);
		Assert.Matches("pages: .*sc_mainMainMenu, beatBossBanner", output);
		string[] paused = saved(finished(70)).run("wait 30; tap bt_exitTitle; wait 300; press pause; wait 5; show; tap bt_resume2; wait 5; show; press pause; wait 5; tap bt_showMainMenuP2; wait 60; show").Split("pages: ");
		Assert.Contains("sc_pause2", paused[1]);
		Assert.Contains("hud1", paused[2]);
		Assert.StartsWith("sc_mainMainMenu", paused[3]);
	}

	[Fact]
	public void missionsAreSavedRestoredAtTheNextStartAndClearedByANewGame() {
		HostRun host = new HostRun();
		host.run(HostRun.strongRun + toShop);
		string[] shows = host.run("wait 30; tap bt_exitTitle; wait 100; tap bt_beginStartGame; wait 60; tap bt_showQuests; wait 30; show; tap bt_showMainMenu; wait 60; tap SettingsButtonSurMainScreen; wait 30; tap bt_newGameAsk; wait 30; tap bt_newGame; wait 400; show").Split("pages: ");
		Assert.Contains("m_survival_2 0/10", shows[1]);
		Assert.Matches("m_gold_0 [1-9][0-9]*/1500", shows[1]);
		Assert.Contains("m_survival_1 0/1500", shows[2]);
		Assert.Contains("m_gold_0 0/1500", shows[2]);
	}

	// Three runs, each from the save the last one wrote: a throw at the top of the meter, strikes in quick
	// succession and no dash, its gold spent on 13 levels; a dash; the potion bought (the second run opened
	// its tab) and struck, no dash.
	[Fact]
	public void perfectLaunchesCombosKillsWithoutADashThePotionAndEachLevelBoughtAdvanceByPlay() {
		HostRun host = new HostRun();
		string toQuests = string.Concat(Enumerable.Repeat("tap bt_goOnPrincess; wait 30; ", 8)) + "show; tap bt_goOnMissions; wait 5; tap bt_shopDebrief; wait 5; tap bt_shopDebrief; wait 60; tap bt_showQuests; wait 30; show; ";
		const string fromShop = "tilt 0 0.2 -1; wait 30; tap bt_exitTitle; wait 100; tap bt_beginStartGame; wait 60; ";
		string first = host.run("tilt 0 0.2 -1; wait 30; tap bt_exitTitle; wait 291; touch; wait 100; tap bt_closeMeGameplay; " + HostRun.steered(8000) + toQuests);
		Assert.Contains("m_launch_0 1/1", first);
		Assert.Contains("m_speedBonus_0 3/3", first);
		host.run(fromShop + "tap armor; tap armor; tap sword; tap sword; tap boots; tap boots; tap bt_accessories; wait 30; tap rocket; tap rocket; tap oil; tap oil; tap extraction; tap extraction; tap bonus; wait 5");
		Assert.Contains("m_survival_2 0/10", host.run(fromShop + "tap bt_gotoGameplay; wait 100; touch; wait 60; touch; " + HostRun.steered(12000) + toQuests));
		string third = host.run(fromShop + "tap bt_potions; wait 30; tap potion; wait 5; tap bt_gotoGameplay; wait 100; touch; " + HostRun.steered(13000) + toQuests + "tap bt_showAchievements; wait 30; show");
		Assert.Contains("m_survival_2 10/10", third);
		Assert.Matches("m_potion_1 [1-5]/5", third);
		Assert.Contains("achievement_desc_04 14/55", third);
	}

	// The game's own save after fifteen story runs of a fresh start, every level bought with their gold:
	// 39 missions finished, m_potion_3 at 116/125. A run struck potions to finish it, and the key opens the
	// last cage to the next run.
	[Fact]
	public void theFortiethMissionFinishedInAStoryRunGivesTheKeyAndTheNextRunMeetsTheBoss() {
		HostRun host = saved(data("saveBeforeTheKey"));
		const string fromShop = "tilt 0 0.2 -1; wait 30; tap bt_exitTitle; wait 100; tap bt_beginStartGame; wait 60; tap bt_gotoGameplay; wait 106; touch; ";
		string run = host.run(fromShop + HostRun.steered(10400) + "tap bt_goOnMissions; wait 5; show; tap bt_hideParent; wait 30; tap bt_shopDebrief; wait 5; tap bt_shopDebrief; wait 60; tap bt_showQuests; wait 30; show");
		Assert.DoesNotContain("music: Boss", run);
		Assert.Matches("pages: sc_debrief, sc_newKey", run);
		Assert.Contains("text missionsGaugeText: 40/40", run);
		string next = host.run(fromShop + string.Concat(Enumerable.Repeat("tilt 0.4 0.2 -1; wait 50; tilt -0.4 0.2 -1; wait 50; ", 120)));
		Assert.Contains("music: Boss", next);
	}

	// An infinite run thrown, then held still once nudged left for some frames.
	const string heldStill = "tilt 0 0.2 -1; wait 30; tap bt_exitTitle; wait 100; tap bt_infinite; wait 190; touch; wait 200; tilt -0.02 0.2 -1; wait ";

	// The game's own save after the story (the boss beaten in the run after the key), held still once nudged left:
	// a bomb struck in a horn's critter wave, whose blast meets the critters that come up through it during its
	// second, makes BOMBALICIOUS.
	[Fact]
	public void aBombStruckInTheCrittersWaveKillsFifteenInOneBlast() {
		HostRun host = saved(data("saveAfterTheStory"));
		string run = host.run(heldStill + "80; tilt 0 0.2 -1; wait 25000; " +
			"tap bt_goOnMissions; wait 5; tap bt_shopDebrief; wait 5; tap bt_shopDebrief; wait 60; tap bt_showAchievements; wait 30; show");
		Assert.Matches("text achievementRow\\d*: achievement_desc_02 15/15", run);
	}

	// An infinite run from the title, swept left and right every P frames after a wait of W, and its debrief.
	static string swept(int wait, int p) {
		return "tilt 0 0.2 -1; wait 30; tap bt_exitTitle; wait 100; tap bt_infinite; wait 190; touch; wait " + wait + "; " +
			string.Concat(Enumerable.Repeat("tilt 0.4 0.2 -1; wait " + p + "; tilt -0.4 0.2 -1; wait " + p + "; ", 12000 / p)) +
			"show; tap bt_goOnMissions; wait 5; show; wait 100; tap bt_shopDebrief; wait 5; tap bt_shopDebrief; wait 60; ";
	}

	// The game's own save after twelve infinite runs from the story's end, all swept every 30 frames: four missions
	// are left. Runs swept at other paces strike 75 without a hurt, then bring 35 items, then the Tryoshka's 15 pieces,
	// and the seventieth mission opens the all-missions page, with CONQUEROR.
	[Fact]
	public void infiniteRunsFinishTheLastMissionsAndTheAllMissionsPageShows() {
		HostRun host = saved(data("saveWithFourMissionsLeft"));
		Assert.Matches("text debriefRow\\d*: m_monsters_5 75/75", host.run(swept(25, 22)));
		Assert.Matches("text debriefRow\\d*: m_item_5 35/35", host.run(swept(30, 32)));
		string[] shows = host.run(swept(10, 30) + "tap bt_showQuests; wait 30; show; tap bt_showAchievements; wait 30; show").Split("pages: ");
		Assert.Matches("text debriefRow\\d*: m_hornTryoshka_4 15/15", shows[1]);
		Assert.Contains("sc_allMissions", shows[2]);
		Assert.Contains("sc_missions2", shows[3]);
		Assert.Contains("achievement_desc_03 70/70", shows[4]);
	}

	[Fact]
	public void aThrowShortOfTheTopBreaksAStreakOfPerfectLaunches() {
		Assert.Contains("m_launch_2 0/2", saved("m:m_launch_0\t1;1\nm:m_launch_1\t2;1\nm:m_launch_2\t1;0\n").run(HostRun.strongRun + toShop + "tap bt_showQuests; wait 30; show"));
	}

	// The last of the missions, finished in a run (after the boss the key needs all 70), opens the all-missions
	// page over the debrief: it closes and the count goes on.
	[Fact]
	public void theAllMissionsPageClosesAndTheDebriefGoesOn() {
		string[] shows = saved(string.Concat(all.Where(d => d != "m_distance_0").Select(d => "m:" + d + "\t1;1\n")) + "missionKeys\tinfinite\nmissionGoal\t70\n").run(HostRun.strongRun + debrief + "tap bt_goOnMissions; wait 5; show; wait 10; show; wait 100; show").Split("pages: ");
		Assert.Contains("sc_allMissions", shows[1]);
		Assert.DoesNotContain("sc_allMissions", shows[2]);
		Assert.Matches("distInput: [1-9]", shows[3]);
	}
}
