/*
 * Covers the locked game, purchase and restore popups, the kitten page's button lock, and outgoing
 * links through scripted HostRun sessions and one in-process session. A completed purchase is
 * simulated by calling Unibiller.recordPurchase directly, and its effect is then checked on the
 * stats, the buttons, the saved text and a second run.
 */
using UnityEngine;
using Xunit;

// Jobs of unlocking the full game, the sign-in service, the links and the star bursts.
[Collection("in process")]
public class UnlockTests {
	[Fact]
	public void aLockedGameOffersTheUnlockAndPlaysOnlyTheDemo() {
		string output = HostRun.once(HostRun.toMenu + "tap fullPlay; tap bt_buyGame; wait 5; show; tap bt_hideParent2; wait 30; tap bt_showUnlock; wait 30; show; tap bt_hideUnlock; wait 30; show; tap demoPlay; wait 5; show");
		string[] pages = output.Split("pages: ");
		// While the game is locked, fullPlay is inactive, so the tap on it only logs that no
		// active object was found.
		Assert.Contains("no active object fullPlay", pages[0]);
		Assert.Contains("pop_unlock2", pages[1]);
		Assert.Contains("pop_unlock,", pages[2]);
		Assert.DoesNotContain("pop_unlock", pages[3]);
		// Closing pop_unlock removes both the popup and the dark background behind it.
		Assert.DoesNotContain("sc_darkBG", pages[3]);
		// Tapping the demo never opens sc_mainMainMenu.
		Assert.DoesNotContain("sc_mainMainMenu", pages[4]);
	}

	[Fact]
	public void anUnpaidPurchaseAsksForARestoreThatFindsNothing() {
		string output = HostRun.once(HostRun.toMenu + "tap bt_buyGame; tap bt_buyGameConfirm; wait 5; show; wait 120; show; tap bt_restoreGame; wait 5; show");
		string[] pages = output.Split("pages: ");
		// The script has no payment, so the purchase request ends in pop_noBuy. That popup is gone
		// after 120 frames, and the restore brings it back.
		Assert.Contains("store: purchase Unlock Full Game", pages[0]);
		Assert.Contains("pop_noBuy", pages[1]);
		Assert.DoesNotContain("pop_noBuy", pages[2]);
		Assert.Contains("pop_noBuy", pages[3]);
	}

	[Fact]
	public void aPurchaseTheStoreCompletesUnlocksTheGameForGood() {
		HostRun host = new HostRun();
		GameInProcess game = new GameInProcess(host.folder);
		game.toMenu();
		// The kitten page: the first close freezes the buttons for 30 frames, then stars burst.
		game.call("UI", "getPage", "sc_kitten").show(false, false);
		game.tap("bt_hideKitten");
		dynamic play = game.call("UI", "getItem", "demoPlay");
		Assert.False(play.GetComponent(game.type("UnityEngine.BoxCollider")).enabled);
		// 31 frames passes the 30-frame freeze, so the collider is enabled again.
		game.wait(31);
		Assert.True(play.GetComponent(game.type("UnityEngine.BoxCollider")).enabled);
		Assert.True(game.call("UI", "getItem", "starsBought").transform.childCount > 0);
		// A store-completed purchase is simulated, and 3 frames later the unlock has reached the
		// stats, the buttons and the save.
		game.call("Unibiller", "recordPurchase", "Unlock Full Game");
		game.wait(3);
		Assert.True(game.get("Master", "stats").unlockedGame);
		Assert.True(game.call("UI", "getItem", "fullPlay").activeSelf);
		Assert.False(game.call("UI", "getItem", "bt_buyGame").activeSelf);
		Assert.Contains("\"unlockedGame\":true", host.saved);
		// A second run on the same host starts from the saved unlock, so fullPlay is active.
		string next = host.run("wait 30; tap bt_exitTitle; wait 60; tap fullPlay; wait 5");
		Assert.DoesNotContain("no active object", next);
	}

	[Fact]
	public void theSignInServiceRefusesSoScoresOpenNothing() {
		string output = HostRun.once(HostRun.toMenu + "tap bt_seeScores; wait 5");
		// Refused sign-in leaves the click sound as the last logged event, with no page or address
		// after it.
		Assert.EndsWith("sound: metallic_button_click_03", output.TrimEnd());
	}

	[Fact]
	public void linksOpenTheirAddresses() {
		string output = HostRun.once(HostRun.toMenu + "tap bt_gotoFacebook; tap bt_gotoTwitter; tap bt_gotoGePlus; tap bt_crossPromo; tap SettingsButtonSurMainScreen; tap bt_privacyPolicy");
		// Splitting at "url: http" gives one more part than there are matches, so 5 counts five
		// opened addresses from the six taps.
		Assert.Equal(5, output.Split("url: http").Length - 1);
	}
}
