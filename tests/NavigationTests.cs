/*
 * Tests drive the game in two ways. HostRun plays a script of commands such as "tap", "press",
 * "wait" and "show" and returns a text log, which the tests search for logged events; its saved
 * text is searched for stored fields. GameInProcess loads the game in this process, lets a test
 * set engine statics by reflection and step frames, and exposes UI objects for direct reads.
 */
using System;
using System.Linq;
using Xunit;

// Jobs of the keys and the gamepad in the menus, and of the tilt preview on the settings page.
[Collection("in process")]
public class NavigationTests {
	/// <summary>
	/// Builds one script fragment by repetition: presses("down", 3) gives "press down; " three
	/// times, and zero times gives an empty fragment.
	/// </summary>
	static string presses(string button, int times) {
		return string.Concat(Enumerable.Repeat("press " + button + "; ", times));
	}

	[Fact]
	public void keysHighlightASliderOfTheSettingsStepItAndChooseALanguage() {
		HostRun host = new HostRun();
		string output = host.run(HostRun.toMenu + "tap SettingsButtonSurMainScreen; " + presses("down", 4) + presses("left", 2) + presses("down", 3) + "press right; " + presses("down", 5) + "press select; tap bt_closeSoundControls; wait 5");
		// The expected block is one contiguous span, and the second volume is printed as the float
		// result 0.79999995 rather than 0.8, so the text must match exactly.
		Assert.Contains("highlight sfx slider\nvolume: SFX 0.9\nsound: enemy_projectile\nvolume: SFX 0.79999995\n", output);
		Assert.Contains("\"sensitivity\":1.15", host.saved);
		// The language is stored as its numeric enum value, so the expected text is built from the
		// int cast.
		Assert.Contains("\"language\":" + (int)Language.german, host.saved);
	}

	[Fact]
	public void keysDoNothingInAPopupUntilItsLockEnds() {
		// Splitting at "pages: " leaves the log before the first show in pages[0], so pages[1] and
		// pages[2] are the two shows. The first down and select come while the popup is locked,
		// and the same keys 30 frames later close it.
		string[] pages = HostRun.once("wait 30; tap bt_exitTitle; wait 290; touch; wait 65; press down; press select; show; wait 30; press down; press select; show").Split("pages: ");
		Assert.Contains("pop_tuto", pages[1]);
		Assert.DoesNotContain("pop_tuto", pages[2]);
	}

	[Fact]
	public void thePreviewDotsOfTheSettingsFollowTheTilt() {
		GameInProcess game = new GameInProcess(new HostRun().folder);
		game.toMenu();
		game.tap("SettingsButtonSurMainScreen");
		// One tilt vector of (0.3, 0.4, 0) goes into both the engine's acceleration and the game's
		// Sensor gravity, so whichever source the preview reads agrees.
		object tilt = Activator.CreateInstance(game.type("UnityEngine.Vector3"), 0.3f, 0.4f, 0f);
		game.type("UnityEngine.Input").GetProperty("acceleration").SetValue(null, tilt);
		game.type("Sensor").GetField("gravity").SetValue(null, tilt);
		game.wait(20);
		dynamic sensor = game.call("UI", "getItem", "sensorAccelerometer").transform.FindChild("dot").localPosition;
		// The dot sits at 100 times each tilt component, 30 and 40, checked to three decimals.
		Assert.Equal(30, (double)sensor.x, 3);
		Assert.Equal(40, (double)sensor.y, 3);
		Assert.True(game.call("UI", "getItem", "accelerometerShower").transform.FindChild("dot").localPosition.x > 50);
	}
}
