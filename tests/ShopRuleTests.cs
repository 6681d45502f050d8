/*
 * Tests shop rules on the game's UI scene without running frames, so they run alone and reset
 * statics in each test. item restarts Master, resets the stats and returns the named ShopItem, and
 * every test calls it first even when it ignores the result. shown reads whether a mark's object
 * is active, and the tests then call the shop's check and update routines and read counters, gold
 * and sprite names.
 */
using UnityEngine;
using Xunit;

// Rules of the shop on the game's own UI scene, started in this process (no frames run), alone
// since it sets the game's statics; each test starts from reset stats.
[CollectionDefinition("shop", DisableParallelization = true), Collection("shop")]
public class ShopRuleTests {
	static ShopItem item(string name) {
		Master.start();
		StatsCentral.reset();
		return UI.getItem(name).GetComponent<ShopItem>();
	}

	static bool shown(string mark) {
		return UI.getItem(mark).activeSelf;
	}

	[Fact]
	public void aCheckHidesTheMarksFirstThenCountsAfreshAndMarksOnlyWhatTheGoldAffords() {
		item("boots");
		UI.getPage("sc_mainMenu").show(false, true);
		tk2dSlicedSprite shopButton = UI.getItem("bt_shopInShop").GetComponent<tk2dSlicedSprite>();
		// A stale mark and a false count are planted, so the check has to clear both.
		UI.getItem("mark_accessories").GetComponent<ShopMark>().show();
		ShopItem.numNotBought = 50;
		int countAtReset = -1;
		// The counter is captured when this event fires, and reading 50 shows the event comes
		// before the recount.
		Master.caller.Listen("checkCanBeBought0", () => countAtReset = ShopItem.numNotBought);
		Shop.checkIfSomethingCanBeBought();
		Assert.Equal(50, countAtReset);
		// After a reset, 8 items are counted as unbought, none is affordable, every mark is
		// hidden, and the button uses the plain sprite.
		Assert.Equal(8, ShopItem.numNotBought);
		Assert.False(Shop.somethingCanBeBought);
		Assert.False(shown("mark_accessories") || shown("mark_overall1"));
		Assert.Equal("bt_bg", shopButton.spriteName);
		Master.stats.golds = 90;
		Master.stats.potionTab = true;
		Shop.checkIfSomethingCanBeBought();
		// Opening the potion tab adds one counted item, which gives 9. 90 gold affords something
		// only in the armory, so that tab and both overall marks show.
		Assert.Equal(9, ShopItem.numNotBought);
		Assert.True(Shop.somethingCanBeBought);
		Assert.True(shown("mark_armory") && shown("mark_overall1") && shown("mark_overall2"));
		Assert.False(shown("mark_accessories") || shown("mark_potions"));
		Assert.Equal("bt_bg2", shopButton.spriteName);
	}

	[Fact]
	public void anItemAtItsLastLevelIsNeitherCountedNorSoldAndShowsNoPrice() {
		ShopItem luck = item("luck");
		Master.stats.mainStats.luck = 6;
		Master.stats.golds = 100000;
		Shop.checkIfSomethingCanBeBought();
		int counted = ShopItem.numNotBought;
		Master.stats.mainStats.luck = 5;
		Shop.checkIfSomethingCanBeBought();
		// An item at its top level, 6, is not counted, and one level below it adds exactly one to
		// the count.
		Assert.Equal(counted + 1, ShopItem.numNotBought);
		luck.select();
		Assert.Equal(6, Master.stats.mainStats.luck);
		// The last level costs 100000 - 91000 = 9000, and a second select at 6/6 changes neither
		// level nor gold.
		Assert.Equal(91000, Master.stats.golds);
		luck.select();
		Assert.Equal(6, Master.stats.mainStats.luck);
		Assert.Equal(91000, Master.stats.golds);
		Master.caller.Call("updateShop");
		Assert.Equal("6/6", UI.getItem("luckLevel").GetComponent<tk2dTextMesh>().text);
		// At the last level the price text is empty.
		Assert.Equal("", UI.getItem("luckPrice").GetComponent<tk2dTextMesh>().text);
	}

	[Fact]
	public void thePotionCheckPlaysItsBuyThenRestsOnShownOrHidden() {
		ShopItem potion = item("potion");
		Timeline anim = potion.GetComponent<Timeline>();
		Master.stats.golds = 1000;
		Master.caller.Call("updateShop");
		// With no potion bought, the update rests the animation on "hidden".
		Assert.Equal("hidden", anim.clip);
		potion.select();
		Assert.True(anim.playing && anim.clip == "show");
		Master.caller.Call("updateShop");
		Assert.Equal("shown", anim.clip);
		// Buying plays "show" and takes 1000 - 250 = 750 gold, and the next update rests on
		// "shown".
		Assert.Equal(250, Master.stats.golds);
	}

	[Fact]
	public void goldIsCappedAt500000() {
		item("boots");
		Master.stats.golds = 600000;
		// The gold setter clamps any higher value to 500000.
		Assert.Equal(500000, Master.stats.golds);
	}

	[Fact]
	public void everyLevelBoughtCountsAndAllOfThemEarnKnightOfTheRoundTableTheFirstPotionStartsItsSpawn() {
		item("boots");
		MissionMaster.resetAll();
		Master.stats.golds = 500000;
		foreach (ShopItem i in UI.getPage("sc_shop").GetComponentsInChildren<ShopItem>(true)) {
			// Eight selects per item reach every item's top level, and selects past the top change
			// nothing, as the luck test shows.
			for (int n = 0; n < 8; n++) i.select();
		}
		MissionVO knight = MissionMaster.achievements.Find(s => s.mission.trigger == "allBought").mission;
		// The achievement counts every level bought, 55 in all, and finishes once all are bought.
		Assert.True(knight.finished && knight.advancement == 55);
		// Exactly one bonus spawn, named potion, is added from the first potion.
		Assert.Single(Master.stats.bonusSpawns, b => b.name == "potion");
	}
}
