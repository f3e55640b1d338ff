/*
 * Copies the localized price strings held in dataManager onto the shop labels. Start fills them
 * once. TQBilling calls UpdatePrice again through the static instance once store prices arrive, so
 * until then the labels show whatever dataManager held before.
 */
using UnityEngine;
using UnityEngine.UI;
public class localPrice : MonoBehaviour {
	public Text Coins_20_Price;
	public Text Coins_50_Price;
	public Text Coins_100_Price;
	public Text Coins_200_Price;
	public Text Coins_300_Price;
	public Text FiveTicketsPrice;
	public Text BoostStartPrice;
	public static localPrice instance {get;private set;}
	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
		UpdatePrice ();
	}

	public void UpdatePrice(){
		//Update button price with local currency string
		Coins_20_Price.text = dataManager.Coins_20_LocalPrice;
		Coins_50_Price.text = dataManager.Coins_50_LocalPrice;
		Coins_100_Price.text = dataManager.Coins_100_LocalPrice;
		Coins_200_Price.text = dataManager.Coins_200_LocalPrice;
		Coins_300_Price.text = dataManager.Coins_300_LocalPrice;
		FiveTicketsPrice.text = dataManager.fiveTicketsPrice;
		BoostStartPrice.text = dataManager.boost_startPrice;
	}
}
