/*
 * Runs the level-cleared panel. Start picks one promo button at random (remove-ads or boost pack
 * only if not yet bought, share always) and drops it 120 units lower. showGameOverPanel advances a
 * five-win progress bar, shows the solved word, animates the panel, slides that button back up,
 * and asks TQ_Ads for an interstitial after 1.5 seconds. Start must run before showGameOverPanel,
 * which uses variableBtn.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;

public class levelClearedManager : MonoBehaviour {
	public GameObject Panel;
	public GameObject BackGroud;
	public GameObject freeCoinProgress;
	GameObject variableBtn;
	public GameObject prevBtn;
	public GameObject nextBtn;
	public GameObject shareBtn;
	public GameObject boostPack;
	public GameObject noAdsPack;
	public GameObject correctAnswer;
	public static levelClearedManager instance {get; private set;}
	void Awake(){ 
		instance = this;
	}

	
	public void share()
	{
		nonDestruct.instance.share ();
	}

	public void purchaseItem(string id)
	{
		nonDestruct.instance.buyCoins (id);
	}


	// Use this for initialization
	void Start () {
		List<GameObject> btnList = new List<GameObject> ();
		if (!dataManager.removeAdsPurchased) {
			btnList.Add (noAdsPack);
		}
		if (!dataManager.boostStartPurchased) {

			btnList.Add (boostPack);
		}


		btnList.Add(shareBtn);


		// shareBtn is always in the list, so Count is at least 1 and the int Random.Range, whose
		// upper bound is exclusive, picks a valid index.
		variableBtn = btnList [Random.Range (0, btnList.Count)];

		variableBtn.transform.DOLocalMoveY (variableBtn.transform.localPosition.y - 120, 0);

	}

	void WonFreeTicket()
	{
		Debug.Log("You Won The Free Ticket");
		dataManager.spinTicketCount++;
		nonDestruct.instance.showSpinWheel();
		LevelPack.corrects=0;
	}

	public void showGameOverPanel(string wordSolved)
	{
		// The bar snaps to the old fraction, then grows over one second; with corrects at 4 it
		// goes from 0.8 to 1.0 and the ticket comes 2 seconds later, where WonFreeTicket resets
		// the count to 0.
		freeCoinProgress.transform.DOScaleX(LevelPack.corrects / 5f,0);
		LevelPack.corrects++;
		freeCoinProgress.transform.DOScaleX(LevelPack.corrects / 5f,1);
		if(LevelPack.corrects>=5)
		{
			Invoke("WonFreeTicket",2);

		}
		Debug.Log("Total Corrects"+LevelPack.corrects);
		correctAnswer.GetComponent<Text>().text=wordSolved;
		variableBtn.SetActive (true);
		Panel.SetActive(true);

		Sequence panelSeq = DOTween.Sequence ();
		panelSeq.Append (Panel.transform.DOScale (Vector3.one, 0.3f));
		panelSeq.Append(correctAnswer.transform.DOScale (Vector3.one, 0.7f).SetEase(Ease.OutElastic));
		panelSeq.Append (variableBtn.transform.DOLocalMoveY (variableBtn.transform.localPosition.y + 120, 0.5f));


		Sequence prevBtnSeq = DOTween.Sequence ();
		prevBtnSeq.AppendInterval(1);
		prevBtnSeq.Append (prevBtn.transform.DOLocalMoveY (prevBtn.transform.localPosition.y-90, 0.7f));

		Sequence nextBtnSeq = DOTween.Sequence ();
		nextBtnSeq.AppendInterval(1);
		nextBtnSeq.Append (nextBtn.transform.DOLocalMoveY (nextBtn.transform.localPosition.y-90, 0.7f));

		Invoke("showAd",1.5f);
	}

	void showAd()
	{
		TQ_Ads.instance.checkIfAdIsRecentlyShown();
	}
}
