/*
 * Connects the shop to Unibill. Start checks that an inventory resource loads, subscribes the
 * handlers, and only then calls Initialise. When the biller is ready, localized price strings for
 * known item IDs are copied into dataManager and pushed onto the shop labels through localPrice. A
 * completed purchase hands the item ID to nonDestruct to credit the purchased package.
 */
using UnityEngine;


public class TQBilling : MonoBehaviour {
   
	// Use this for initialization
	void Start () {
		// If the inventory does not load, the object is deactivated before any handler is
		// subscribed, so no billing events are handled.
		if (Resources.Load("unibillInventory.json") == null)
		{
			Debug.LogError("You must define your purchasable inventory within the inventory editor!");
			// disable the manager object
			gameObject.SetActive(false);
			return;
		}
		
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		Unibiller.onPurchaseDeferred += onDeferred;
		Unibiller.Initialise();	
	}


	private void onBillerReady(UnibillState state) 
	{	
		Debug.Log("onBillerReady:" + state); 
		
		// A critical error returns before prices are copied, so the labels keep whatever
		// dataManager already held.
		if (state == UnibillState.CRITICAL_ERROR) return;
		
		Debug.Log("Available items:");
		
		foreach (PurchasableItem item in Unibiller.AllPurchasableItems)
		{			
			// Display details for all purchasable items
			if(item.AvailableToPurchase)
			{
				// Item IDs not listed here are only logged. Items not available to purchase are
				// skipped entirely.
				if(item.Id == "20_coins")
					dataManager.Coins_20_LocalPrice = item.localizedPriceString;
				else if(item.Id == "50_coins")
					dataManager.Coins_50_LocalPrice = item.localizedPriceString;
				else if(item.Id == "100_coins")
					dataManager.Coins_100_LocalPrice = item.localizedPriceString;
				else if(item.Id == "200_coins")
					dataManager.Coins_200_LocalPrice = item.localizedPriceString;
				else if(item.Id == "300_coins")
					dataManager.Coins_300_LocalPrice = item.localizedPriceString;
				else if(item.Id == "boost_start")
					dataManager.boost_startPrice = item.localizedPriceString;
				else if(item.Id == "5_tickets")
					dataManager.fiveTicketsPrice = item.localizedPriceString;
				else if(item.Id ==  "remove_ads")
					dataManager.removeAdsPrice = item.localizedPriceString;
			

				Debug.Log(string.Join(" - ", new[] {item.Id.ToString(), item.LocalIds.ToString(), item.localizedTitle, item.localizedDescription, item.isoCurrencySymbol, 
					item.priceInLocalCurrency.ToString(), item.localizedPriceString}));
			}

		   
		}
		// This runs once after the loop, so every matched price is on the labels together.
		localPrice.instance.UpdatePrice();
	}

	public bool isItemPurchased(string id)
	{
		// Returns true after one or more purchases of the ID, which suits one-time items such as
		// remove_ads.
		if(Unibiller.GetPurchaseCount(id) >= 1)
			return true;
		return false;
	}
	
	private void onTransactionsRestored(bool success) 
	{	
	}
	
	private void onPurchased(PurchaseEvent e) 
	{	
		Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
		Debug.Log("Receipt: " + e.Receipt);
		Debug.Log(string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));
		
		//Add coins of the bought packege....
		nonDestruct.instance.UpdateCoins(e.PurchasedItem.Id);
	}
	
	private void onFailed(PurchaseFailedEvent e) 
	{	
		Debug.Log("Purchase failed: " + e.PurchasedItem.Id);
		Debug.Log(e.Reason);	
	}
	private void onDeferred(PurchasableItem item)
	{}
	
	public void purchaseItem(string itemId)
	{
		AudioManager.instance.playTap();
		Unibiller.initiatePurchase(itemId,string.Empty);
	}

	public void restoreTransection(){
		Unibiller.restoreTransactions();
	}

}
