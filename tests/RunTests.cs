using System.Text.RegularExpressions;
using Xunit;

// Jobs of a run: play, launch and climb, lava and death, debrief, after the debrief, pause, tutorial.
public class RunTests {
	// First start: the intro leads into a run; a touch as the meter begins is a weak throw (about 12%),
	// one 50 frames later a strong one (95%, HostRun.strongRun).
	const string weakThrow = "wait 30; tap bt_exitTitle; wait 240; touch; ";
	const string secondStartRun = "wait 30; tap bt_exitTitle; wait 100; tap demoPlay; wait 140; touch; ";
	// The strong run, unsteered, dies past the first floor within 4700 frames; the debrief's floor and
	// mission screens are carried on, then its count begins about 65 frames on and ends within 200.
	const string debrief = "wait 4800; tap bt_goOnPrincess; wait 5; tap bt_goOnMissions; wait 5; ";
	const string toQuests = "press pause; wait 5; tap bt_gotoShopP; wait 60; tap bt_showQuests; wait 30; show";

	static string[] pages(string output) {
		return output.Split("pages: ");
	}

	static int distance(string output) {
		MatchCollection m = Regex.Matches(output, @"distInput: (\d+) m");
		return int.Parse(m[m.Count - 1].Groups[1].Value);
	}

	[Fact]
	public void playFromTheMenuShowsTheLauncherAndOnlyATouchOnItsSwingingMeterLaunches() {
		string[] p = pages(HostRun.once("wait 30; tap bt_exitTitle; wait 300; press pause; tap bt_showMainMenuP; wait 60; tap demoPlay; wait 60; touch; wait 90; show; touch; wait 5; show"));
		Assert.DoesNotContain("music: Level", p[0]);
		Assert.Contains("launcher", p[1].Split('\n')[0]);
		Assert.Contains("music: Level 1 Calm", p[1]);
	}

	// The run's gold so far (m_gold_0) is its distance: 50 frames after the throw, before any strike.
	[Fact]
	public void theThrowsPercentSetsTheClimb() {
		Assert.Contains("m_gold_0 3/1500", HostRun.once(weakThrow + "wait 50; " + toQuests));
		Assert.Contains("m_gold_0 19/1500", HostRun.once("wait 30; tap bt_exitTitle; wait 290; touch; wait 50; " + toQuests));
	}

	[Fact]
	public void theHudShowsTheRunAndTheLavaNearsItAndKillsIt() {
		string[] p = pages(HostRun.once(HostRun.strongRun + "wait 3000; show; wait 1800; show"));
		Assert.StartsWith("hud1, hud2\ntext FPS: 60.00\n", p[1]);
		Assert.Contains("music: Level 1 Normal", p[1]);
		Assert.StartsWith("sc_newPrincess", p[2]);
	}

	[Fact]
	public void theDebriefCountsTheRunATapSkipsTheCountAndTheBestsAreSaved() {
		HostRun host = new HostRun();
		string[] p = pages(host.run(HostRun.strongRun + debrief + "show; wait 100; show; tap bt_restartDebrief; show"));
		Assert.Contains("distInput: 0 m", p[1]);
		int counted = distance(p[2]), run = distance(p[3]);
		Assert.InRange(counted, 1, run - 1);
		Assert.Contains("goldInput: " + run + "\n", p[3]);
		Assert.Contains("goldRecord, distRecord", p[3]);
		string next = host.run(secondStartRun + debrief + "show");
		Assert.Contains("distRecordInput: " + run + " m", next);
		Assert.Contains("goldRecordInput: " + run + "\n", next);
	}

	[Fact]
	public void afterTheDebriefARestartBeginsANewRunAndTheShopEndsIt() {
		string[] restart = pages(HostRun.once(HostRun.strongRun + debrief + "wait 200; tap bt_restartDebrief; wait 5; show; wait 100; show"));
		Assert.StartsWith("Transition", restart[1]);
		Assert.Contains("launcher", restart[2].Split('\n')[0]);
		// The shop button taken while the floor's princess is still being unlocked skips the debrief;
		// a restart then still begins a new run.
		string[] skipped = pages(HostRun.once(HostRun.strongRun + debrief + "tap bt_shopDebrief; wait 5; tap bt_restartDebrief; wait 5; show"));
		Assert.StartsWith("Transition", skipped[1]);
		string[] shop = pages(HostRun.once(HostRun.strongRun + debrief + "wait 200; tap bt_shopDebrief; wait 60; show; press pause; show"));
		Assert.Matches("^sc_mainMenu, .*sc_shop, .*armory\n", shop[1]);
		Assert.DoesNotContain("sc_pause", shop[2]);
	}

	[Fact]
	public void pauseStopsTheRunUntilResumedAndThePauseKeyActsOnlyInARun() {
		string[] p = pages(HostRun.once("wait 30; press pause; show; tap bt_exitTitle; wait 290; touch; wait 100; tap bt_closeMeGameplay; wait 100; tap bt_pause; wait 4500; show; tap bt_resume; wait 5; show; press pause; show; tap bt_resume; wait 4700; show; press pause; show"));
		Assert.DoesNotContain("sc_pause", p[1]);
		Assert.StartsWith("sc_pause, sc_darkBG\n", p[2]);
		Assert.Contains("volume: Music 0\n", p[1]);
		Assert.StartsWith("hud1, hud2\n", p[3]);
		Assert.StartsWith("sc_pause", p[4]);
		Assert.StartsWith("sc_newPrincess", p[5]);
		Assert.DoesNotContain("sc_pause", p[6]);
	}

	[Fact]
	public void theFirstRunShowsTheTutorialOnceWithPlayHeldUntilItIsClosed() {
		HostRun host = new HostRun();
		string[] p = pages(host.run("wait 30; tap bt_exitTitle; wait 290; touch; wait 30; show; wait 40; show; wait 4500; show; tap bt_closeMeGameplay; " + debrief + "wait 200; show"));
		Assert.DoesNotContain("pop_tuto", p[1]);
		Assert.Contains("pop_tuto", p[2]);
		Assert.Contains("pop_tuto, tutoContinueButton", p[3]);
		Assert.DoesNotContain("sc_debrief", p[3]);
		Assert.StartsWith("sc_debrief", p[4]);
		Assert.DoesNotContain("pop_tuto", host.run(secondStartRun + "wait 120; show"));
	}
}
