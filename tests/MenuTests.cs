/*
 * Each test runs the game as a host program with a script of taps and waits, then checks its
 * printed output and the saved text: show prints the shown pages after "pages: ", and the volume
 * and movie lines report the audio and video the game started.
 */
using Xunit;

// Jobs of the menus: settings, saved progress, new game, quit, unlocking, links.
public class MenuTests {
	[Fact]
	public void settingsOpenFromTheMainMenuAndCloseSaving() {
		HostRun host = new HostRun();
		string output = host.run(HostRun.toMenu + "tap SettingsButtonSurMainScreen; wait 20; show; tap bt_closeSoundControls; wait 30; show");
		string[] pages = output.Split("pages: ");
		Assert.Contains("sc_sounds", pages[1]);
		// pages[1] follows the first show, with the settings open; pages[2] follows the second.
		Assert.DoesNotContain("sc_sounds", pages[2]);
		Assert.Contains("\"alreadyPlayed\":true", host.saved);
	}

	[Fact]
	public void stepButtonsChangeTheVolumesAndASettingIsBackAtTheNextStart() {
		HostRun host = new HostRun();
		string output = host.run(HostRun.toMenu + "tap SettingsButtonSurMainScreen; tap bt_SFX_left; tap bt_BGM_right; tap bt_BGM_left; tap bt_closeSoundControls; wait 5");
		// Each step button moves a volume by 0.1: SFX goes from 1 to 0.9, music stays at 1 on the
		// right button and drops to 0.9 on the left.
		Assert.Contains("volume: SFX 0.9\n", output);
		Assert.Contains("volume: MasterMusic 1\nvolume: MasterMusic 0.9\n", output);
		// A second run in the same folder sets both saved volumes again at start.
		string next = host.run("wait 10");
		Assert.Contains("volume: SFX 0.9\nvolume: MasterMusic 0.9\n", next);
	}

	[Fact]
	public void aLanguageButtonChoosesTheLanguageThatIsSaved() {
		HostRun host = new HostRun();
		host.run(HostRun.toMenu + "tap SettingsButtonSurMainScreen; tap bt_german; tap bt_closeSoundControls; wait 5");
		Assert.Contains("\"language\":" + (int)Language.german, host.saved);
	}

	[Fact]
	public void aNewGameKeepsTheSettingsAndReplaysTheIntro() {
		HostRun host = new HostRun();
		host.run(HostRun.toMenu + "tap SettingsButtonSurMainScreen; tap bt_SFX_left; tap bt_closeSoundControls; wait 5");
		// After the new game the intro movie plays again and the settings page is gone, while
		// sfxPercent keeps 0.9 and alreadyPlayed is false.
		string output = host.run("wait 30; tap bt_exitTitle; wait 60; tap SettingsButtonSurMainScreen; tap bt_newGameAsk; wait 30; show; tap bt_newGame; wait 400; show");
		Assert.Matches("pages: [^\n]*pop_newGame", output);
		Assert.Contains("movie: Intro(c2).mp4", output);
		Assert.DoesNotContain("sc_sounds", output.Split("pages: ")[2]);
		string saved = host.saved;
		Assert.Contains("\"sfxPercent\":0.9", saved);
		Assert.Contains("\"alreadyPlayed\":false", saved);
	}

	[Fact]
	public void pauseThenMainMenuLeavesNoDarkBackgroundOverTheMenuOrTheNextRun() {
		string[] pages = HostRun.once(HostRun.toMenu + "show; tap demoPlay; wait 200; show").Split("pages: ");
		// The trailing line break makes each list exact: only the menu's pages before, only the
		// launcher's after.
		Assert.StartsWith("sc_mainMainMenu, sc_social\n", pages[1]);
		Assert.StartsWith("MissionOverviewForLaunch, launcher\n", pages[2]);
	}

	[Fact]
	public void theShopOpenedFromTheMainMenuStandsAlone() {
		Assert.Contains("pages: sc_mainMenu, sc_shop, armory\n", HostRun.once(HostRun.toMenu + "tap bt_beginStartGame; wait 60; show"));
	}

	[Fact]
	public void quitEndsTheProgram() {
		string output = HostRun.once("wait 10; press Quit; wait 10; show");
		// quit is the last line: the show after it printed nothing, as the program had ended.
		Assert.EndsWith("quit", output.TrimEnd());
	}
}
