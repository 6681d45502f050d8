using UnityEngine;
using System.Reflection;

/// <summary>
/// A shop entry for one upgrade of MainCharStatsVO (named by stat), with the price of each level;
/// a tap buys the next level when the gold affords it. Every level bought counts for KNIGHT OF THE ROUND TABLE
/// (allBought), whose 55 are all the levels of the shop.
/// </summary>
public class ShopItem : Button {
	public static int numNotBought;

	public string stat;
	public int[] prices;
	public tk2dTextMesh levelText, priceText;
	FieldInfo upgrade;
	PotionCheck check;

	public override void init() {
		base.init();
		upgrade = typeof(MainCharStatsVO).GetField(stat);
		check = GetComponent<PotionCheck>();
		Master.caller.Listen("checkCanBeBought", onCheck);
		Master.caller.Listen("updateShop", refresh);
		Master.caller.Listen("updateShopShow", refresh);
	}

	int level {
		get { return (int)upgrade.GetValue(Master.stats.mainStats); }
	}

	bool full {
		get { return level >= prices.Length; }
	}

	/// <summary>
	/// The potion is not offered while its tab is still locked.
	/// </summary>
	void onCheck() {
		if (full || (stat == "potion" && !Master.stats.potionTab)) return;
		numNotBought++;
		if (Master.stats.golds >= prices[level]) {
			Shop.somethingCanBeBought = true;
			Shop.sectionCanBeBought(getParent(gameObject).name);
		}
	}

	void refresh() {
		levelText.text = level + "/" + prices.Length;
		levelText.Commit();
		priceText.text = full ? "" : "@ " + FPI.spacify(prices[level]);
		priceText.Commit();
		if (check) {
			if (level > 0) check.bought();
			else check.notBought();
		}
	}

	public override void select(bool instant = false) {
		if (full || Master.stats.golds < prices[level]) return;
		int price = prices[level];
		if (check) check.buy();
		upgrade.SetValue(Master.stats.mainStats, level + 1);
		Master.stats.golds -= price;
		// The first potion, bought once floor 3 opened its tab, starts the potion spawn (unlockNewFeature adds it
		// at floor 3 only when one is owned).
		if (stat == "potion" && level == 1) {
			Master.stats.bonusSpawns.Add(new BonusVO("potion", 700, 1825, .5f));
		}
		MissionMaster.trigger("allBought");
		MissionMaster.save();
		StatsCentral.save();
		Master.caller.Call("updateStats");
	}
}
