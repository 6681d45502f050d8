/*
 * Plays whole sessions through HostRun scripts and checks the logged text. Each "show" dumps the
 * shown pages and texts, so splitting the log at "pages: " gives one part per show from index 1
 * on. The constants chain the scripted paths, and gold reads the gold counter out of a dump.
 */
using System.Text.RegularExpressions;
using Xunit;

// Jobs of the shop: its screens, items, buying with gold, and its marks after a run.
public class ShopTests {
	/// <summary>
	/// Reaches the shop from the pause menu during the first run, without finishing it.
	/// </summary>
	const string toShop = "wait 30; tap bt_exitTitle; wait 300; press pause; tap bt_gotoShopP; wait 60; ";
	// The first run, until the lava takes the character, then its debrief past the freed princess and the finished missions.
	const string run = "wait 30; tap bt_exitTitle; wait 300; touch; wait 100; tap bt_closeMeGameplay; wait 6000; tap bt_goOnPrincess; wait 60; tap bt_goOnMissions; ";
	const string runToShop = run + "wait 300; tap bt_shopDebrief; wait 60; ";

	static int gold(string screen) {
		// Takes the first line that starts "text text: @ " and strips the thousands commas before
		// parsing. If no such line is in the dump, the group is empty and int.Parse throws.
		return int.Parse(Regex.Match(screen, "text text: @ (.*)").Groups[1].Value.Replace(",", ""));
	}

	[Fact]
	public void theShopOpensOnTheArmoryAndItsTabsAndTheMenuPagesSlideIntoPlace() {
		string[] pages = HostRun.once(toShop + "show; tap bt_accessories; show; wait 30; show; tap bt_potions; wait 30; show; " +
			"tap bt_armory; wait 30; show; tap bt_showAchievements; show; wait 30; show; tap bt_showQuests; wait 30; show; tap bt_shopInShop; wait 30; show").Split("pages: ");
		Assert.StartsWith("sc_mainMenu, sc_shop, armory\n", pages[1]);
		// While a tab slides in, the old page is still listed, and it is gone after 30 frames.
		Assert.StartsWith("sc_mainMenu, sc_shop, armory, accessories\n", pages[2]);
		Assert.StartsWith("sc_mainMenu, sc_shop, accessories\n", pages[3]);
		// The potions tab shows the page named potions2.
		Assert.StartsWith("sc_mainMenu, sc_shop, potions2\n", pages[4]);
		Assert.StartsWith("sc_mainMenu, sc_shop, armory\n", pages[5]);
		Assert.StartsWith("sc_mainMenu, sc_shop, armory, sc_achievements\n", pages[6]);
		Assert.StartsWith("sc_mainMenu, sc_achievements\n", pages[7]);
		// The achievements and quests buttons replace the shop page, and bt_shopInShop brings back
		// the shop on the armory.
		Assert.StartsWith("sc_mainMenu, sc_missions\n", pages[8]);
		Assert.StartsWith("sc_mainMenu, sc_shop, armory\n", pages[9]);
	}

	[Fact]
	public void itemsShowLevelAndPriceAndMarkTheTabsWhereTheGoldAffordsSomething() {
		string shop = HostRun.once(runToShop + "show");
		Assert.Contains("text armorLevel: 0/6\ntext armorPrice: @ 100\n", shop);
		Assert.Contains("text bootsLevel: 0/6\ntext bootsPrice: @ 80\n", shop);
		// Gold from the first run affords something in the armory and the accessories, so both
		// tabs and the menu mark show.
		Assert.Contains("pages: sc_mainMenu, mark_overall1, sc_shop, mark_armory, mark_accessories, armory\n", shop);
	}

	[Fact]
	public void aTapBuysTheNextLevelWithGoldAndSavesButNotWithoutEnoughGold() {
		HostRun host = new HostRun();
		string[] shows = host.run(runToShop + "show; tap boots; show; tap armor; tap armor; tap armor; tap armor; tap armor; tap armor; wait 5; show").Split("pages: ");
		int left = gold(shows[1]) - 80, level = 0;
		Assert.Equal(left, gold(shows[2]));
		// Boots cost 80 at level 0, and level 1 then costs 250.
		Assert.Contains("text bootsLevel: 1/6\ntext bootsPrice: @ 250\n", shows[2]);
		// Six armor taps buy levels in price order until the gold runs short, and this loop
		// replays that to predict the level and the gold left.
		foreach (int price in new int[] { 100, 300, 700, 1500, 3000, 6000 }) {
			if (left < price) break;
			left -= price;
			level++;
		}
		// The first armor level must be affordable, and not every level can be, so the result lies
		// in 1..5.
		Assert.InRange(level, 1, 5);
		Assert.Equal(left, gold(shows[3]));
		Assert.Contains("text armorLevel: " + level + "/6\n", shows[3]);
		// The bought level reaches the saved text.
		Assert.Contains("\"armor\":" + level + ",", host.saved);
	}

	[Fact]
	public void theDebriefCountAndTheMenuMarkTheShopWhenSomethingCanBeBought() {
		string[] pages = HostRun.once(run + "show; wait 300; show; tap bt_shopDebrief; wait 60; show").Split("pages: ");
		// The debrief first shows no mark. After 300 frames its count marks the shop, and the main
		// menu carries its own mark into the shop.
		Assert.StartsWith("sc_debrief, sc_darkBG\n", pages[1]);
		Assert.StartsWith("sc_debrief, mark_overall2,", pages[2]);
		Assert.StartsWith("sc_mainMenu, mark_overall1, sc_shop,", pages[3]);
	}
}
