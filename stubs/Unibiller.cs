// Stand-in for the billing plug-in: a store that answers unpaid. A purchase fails unless a test's
// own call has set approvesPurchases; nothing else sets it.
using System;
using System.Collections.Generic;

public enum UnibillState { SUCCESS }

public class PurchasableItem {
	public string localizedPriceString;
}

public static class Unibiller {

	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<bool> onTransactionsRestored;

	// Set by a test's own call only.
	public static bool approvesPurchases;

	static readonly Dictionary<string, int> purchases = new Dictionary<string, int>();

	public static void Initialise () {
		onBillerReady?.Invoke(UnibillState.SUCCESS);
	}

	// Completed purchases of the item.
	public static int GetPurchaseCount (string id) {
		return purchases.GetValueOrDefault(id);
	}

	public static void restoreTransactions () {
		onTransactionsRestored?.Invoke(purchases.Count > 0);
	}

	public static void initiatePurchase (string id, string developerPayload) {
		if (!approvesPurchases) {
			onPurchaseFailed?.Invoke(GetPurchasableItemById(id));
			return;
		}
		purchases[id] = GetPurchaseCount(id) + 1;
		onPurchaseComplete?.Invoke(GetPurchasableItemById(id));
	}

	public static PurchasableItem GetPurchasableItemById (string id) {
		return new PurchasableItem { localizedPriceString = "$0.99" };
	}
}
