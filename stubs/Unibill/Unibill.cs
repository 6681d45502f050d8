// Stand-in for the Unibill in-app billing plug-in (and the console store's OuyaShop): an unpaid store where every purchase fails.
using System;
using System.Collections.Generic;

public class PurchasableItem {
	public string name;
}

public static class Unibiller {
	public static Action<bool> onTransactionsRestored;
	public static Action<PurchasableItem> onPurchaseFailed, onPurchaseComplete;
	static readonly Dictionary<string, int> purchases = new Dictionary<string, int>();

	public static void Initialise() {
	}

	public static void initiatePurchase(string id) {
		Console.WriteLine("store: purchase " + id);
		if (onPurchaseFailed != null) onPurchaseFailed(new PurchasableItem { name = id });
	}

	public static void restoreTransactions() {
		if (onTransactionsRestored != null) onTransactionsRestored(true);
	}

	public static int GetPurchaseCount(string id) {
		int n;
		purchases.TryGetValue(id, out n);
		return n;
	}

	// For tests only: a purchase the store completes.
	public static void recordPurchase(string id) {
		purchases[id] = GetPurchaseCount(id) + 1;
		if (onPurchaseComplete != null) onPurchaseComplete(new PurchasableItem { name = id });
	}
}

public class OuyaShop {
}
