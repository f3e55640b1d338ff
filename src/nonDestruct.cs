using UnityEngine;
using System.Collections.Generic;
using TQLib;

/// <summary>
/// The manager of scene 0, kept across scene loads: it loads the saved game and owns the coins and the
/// shared panels.
/// </summary>
public class nonDestruct : MonoBehaviour {

	public delegate void changeAction();
	public static event changeAction OnChangeCoins;
	public static event changeAction OnChangeColor;
	public List<int> unlockedPack;
	public GameObject storePage;
	public GameObject spinWheel;
	public GameObject rateUsPanel;
	public GameObject transition;
	public static nonDestruct instance {get;private set;}

	void Awake(){
		instance = this;
		DontDestroyOnLoad(gameObject);
		dataManager.Load();
	}

	public void ShowTransition(){
		transition.SetActive(true);
	}

	public void HideTransition(){
		transition.SetActive(false);
	}

	public void showStorePage(){
		storePage.SetActive(true);
	}

	public void showSpinWheel(){
		spinWheel.SetActive(true);
	}

	// Asked once a session at most, and no more once the player has rated.
	public void showRateUsPanel(){
		if(TQ_RateUs.userRated || TQ_RateUs.rateUsShownThisSession)
			return;
		TQ_RateUs.rateUsShownThisSession = true;
		rateUsPanel.SetActive(true);
	}

	// Takes nothing and returns false when the player has too few coins.
	public bool DebitCoins(int amount){
		if(dataManager.CoinsCount < amount)
			return false;
		dataManager.CoinsCount -= amount;
		coinsChanged();
		return true;
	}

	public void CreditCoins(int amount){
		dataManager.CoinsCount += amount;
		coinsChanged();
	}

	void coinsChanged(){
		dataManager.Save();
		if(OnChangeCoins != null)
			OnChangeCoins();
	}

	// Delivers a completed purchase: "20_coins" gives 20 coins, and so on.
	public void UpdateCoins(string id){
		if(id.EndsWith("_coins")){
			CreditCoins(int.Parse(id.Split('_')[0]));
			return;
		}
		if(id == "5_tickets")
			dataManager.spinTicketCount += 5;
		else if(id == "remove_ads")
			dataManager.removeAdsPurchased = true;
		else if(id == "boost_start")
			dataManager.boostStartPurchased = true;
		coinsChanged();
	}

	public void buyCoins(string id){
		GetComponent<TQBilling>().purchaseItem(id);
	}

	public void share(){
		TQ_ShareManager.instance.Share("Can you guess the word in this picture?", true);
	}

	public void changeBgColor(){
		dataManager.selectedColor = (dataManager.selectedColor + 1) % dataManager.bgColor.Length;
		if(OnChangeColor != null)
			OnChangeColor();
	}
}
