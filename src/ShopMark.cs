using UnityEngine;

/// <summary>
/// The mark on a shop tab or button that something there can be bought: shown by Shop, hidden at
/// the start of each check.
/// </summary>
public class ShopMark : Page {

	public override void init() {
		base.init();
		Master.caller.Listen("checkCanBeBought0", reset);
	}

	void reset() {
		hide(true);
	}
}
