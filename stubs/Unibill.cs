// Stand-in for the Unibill billing plug-in and the app store behind it. It reads the inventory from Resources
// "unibillInventory.json" (item id to its price, title and description); no store is reached, so every
// purchase answers unpaid unless a test's own code sets purchasesPassInTests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public enum UnibillState { SUCCESS, CRITICAL_ERROR }

public class PurchasableItem {
	public string Id, LocalIds, name, localizedTitle, localizedDescription, localizedPriceString;
	public string isoCurrencySymbol = "";
	public decimal priceInLocalCurrency;
	public bool AvailableToPurchase = true;
}

public class PurchaseEvent {
	public PurchasableItem PurchasedItem;
	public string Receipt;
}

public class PurchaseFailedEvent {
	public PurchasableItem PurchasedItem;
	public string Reason;
}

public static class Unibiller {
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseDeferred;
	public static PurchasableItem[] AllPurchasableItems = new PurchasableItem[0];
	public static bool purchasesPassInTests;
	/// <summary>
	/// Counts live only in memory and start at 0 on each run, whereas Unibill keeps its purchase
	/// record across launches.
	/// </summary>
	static Dictionary<string, int> purchases = new Dictionary<string, int>();

	public static void Initialise() {
		var inventory = Resources.Load("unibillInventory.json") as TextAsset;
		if (inventory == null) {
			onBillerReady?.Invoke(UnibillState.CRITICAL_ERROR);
			return;
		}
		// Prices are read from the inventory by keeping only digits and dots, so "$0.99" gives
		// 0.99, where Unibill takes them from the store.
		AllPurchasableItems = JsonDocument.Parse(inventory.text).RootElement.EnumerateObject().Select(item => {
			string price = item.Value.GetProperty("price").GetString();
			return new PurchasableItem {
				Id = item.Name,
				LocalIds = item.Name,
				name = item.Value.GetProperty("title").GetString(),
				localizedTitle = item.Value.GetProperty("title").GetString(),
				localizedDescription = item.Value.GetProperty("description").GetString(),
				localizedPriceString = price,
				priceInLocalCurrency = decimal.Parse(new string(price.Where(c => char.IsDigit(c) || c == '.').ToArray()), CultureInfo.InvariantCulture)
			};
		}).ToArray();
		onBillerReady?.Invoke(UnibillState.SUCCESS);
	}

	public static int GetPurchaseCount(string id) {
		return purchases.ContainsKey(id) ? purchases[id] : 0;
	}

	public static int GetPurchaseCount(PurchasableItem item) {
		return GetPurchaseCount(item.Id);
	}

	public static void initiatePurchase(string id, string developerPayload) {
		PurchasableItem item = AllPurchasableItems.FirstOrDefault(i => i.Id == id);
		if (item == null) {
			Debug.LogError("Unibill: no item " + id + " in the inventory");
		} else if (!purchasesPassInTests) {
			onPurchaseFailed?.Invoke(new PurchaseFailedEvent { PurchasedItem = item, Reason = "Unibill: no store here, " + id + " was not paid for" });
		} else {
			purchases[id] = GetPurchaseCount(id) + 1;
			onPurchaseCompleteEvent?.Invoke(new PurchaseEvent { PurchasedItem = item, Receipt = "test receipt " + id });
		}
	}

	// There is no store account, so nothing is restored.
	public static void restoreTransactions() {
		Debug.Log("Unibill: no transactions to restore");
		onTransactionsRestored?.Invoke(true);
	}
}
