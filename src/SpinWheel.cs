/*
 * Runs a ten-slot prize wheel that costs one spin ticket per spin. Spin spends a ticket from
 * dataManager, animates a ticket flying off, and starts the DoSpin coroutine. DoSpin rotates this
 * object along animationCurve, then maps its final z angle to a slot number for gift. gift credits
 * coins through nonDestruct or adds tickets, then pops the result up on winPanel with DOTween. The
 * spinning flag and the disabled closeBtn block a second spin or closing until DoSpin ends.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
public class SpinWheel : MonoBehaviour {
	public static SpinWheel instance {get;private set;}
	public Button closeBtn;
	public AnimationCurve animationCurve;
	/// <summary>
	/// True from the start of DoSpin until after gift. While it is set, Spin returns before
	/// spending a ticket, so a second tap neither costs a ticket nor starts another coroutine.
	/// </summary>
	bool spinning;
	public GameObject winPanel;
	public Text winPanelText;
	public GameObject NoSpinTickets;

	public Text ticketCount;
	public GameObject ticketflyAway;
	Vector3 winpanelPos;
	void Awake(){
		instance = this;
	}
	//when click on specail menu then if spinticketcount==0 then show no ticket panel,
	void OnEnable(){
		// A count of zero or less shows the no-ticket panel each time the wheel is enabled.
		if(dataManager.spinTicketCount >0)
			NoSpinTickets.SetActive(false);
		else
			NoSpinTickets.SetActive(true);
	}
	void Start(){
		winpanelPos = winPanel.transform.position;
		winPanel.SetActive(false);
		spinning = false;
		ticketCount.text = dataManager.spinTicketCount.ToString();
		// Subscribed here and removed in OnDestroy, so the ticket label is refreshed whenever
		// nonDestruct raises OnChangeCoins.
		nonDestruct.OnChangeCoins += HandleOnChangeCoins;
	}

	void OnDestroy(){
		nonDestruct.OnChangeCoins -= HandleOnChangeCoins;
	}

	void HandleOnChangeCoins ()
	{
		ticketCount.text = dataManager.spinTicketCount.ToString();
	}

	void showWinPanel(string msg){
		Sequence winSeq = DOTween.Sequence();
		winPanel.SetActive(true);
		winPanelText.text = msg;
		// Jumps to ten times size in zero time, settles elastically to normal over 0.4 s, holds
		// for 2 s, then snaps to zero scale; the panel stays active but is invisible.
		winSeq.Append(winPanel.transform.DOScale(new Vector3(10.0f,10.0f,10.0f),0.0f));
		winSeq.Append(winPanel.transform.DOScale(Vector3.one,0.4f).SetEase(Ease.OutElastic));
		winSeq.AppendInterval(2.0f);
		winSeq.Append(winPanel.transform.DOScale(Vector3.zero,0.0f));
	
	}

	public void Spin(){
		AudioManager.instance.playTap ();
		//.. no ticket left, then show ticket not available
		if(dataManager.spinTicketCount < 1) {
			NoSpinTickets.SetActive(true);
			return;
		} else {
			NoSpinTickets.SetActive(false);
			if(spinning)
				return;
			//Animation ticket fly 
			dataManager.spinTicketCount --;
			ticketCount.text = dataManager.spinTicketCount.ToString();
			ticketflyAway.SetActive(true);
			Sequence flySeq = DOTween.Sequence();
			flySeq.Append(ticketflyAway.transform.DOMoveY(ticketflyAway.transform.position.y + 30,0.4f));
			flySeq.Append(ticketflyAway.transform.DOScale(Vector3.zero,0.1f));
			// The integer overload of Random.Range excludes its maximum, so the wheel turns 2500
			// to 2999 degrees, roughly seven to eight turns, over 5 seconds.
			StartCoroutine(DoSpin(5.0f, Random.Range(2500,3000)));
			closeBtn.interactable = false;
			// 0.6 s is just after the 0.5 s fly sequence (0.4 s up plus 0.1 s shrink) has
			// finished.
			Invoke("resetFlyAway",0.6f);
			AudioManager.instance.playWheelSpinAudio ();
		}
	}

	void resetFlyAway(){
		ticketflyAway.SetActive (false);
		Sequence flySeq = DOTween.Sequence();
		// Zero-duration tweens undo the 30-unit rise and the shrink while the ticket is hidden, so
		// the next spin starts from the same place.
		flySeq.Append(ticketflyAway.transform.DOMoveY(ticketflyAway.transform.position.y - 30,0));
		flySeq.Append(ticketflyAway.transform.DOScale(Vector3.one,0));
	}

	public IEnumerator DoSpin ( float time , float angle ){
		spinning = true;
		float timer = 0.0f ;
		float startAngle = transform.eulerAngles.z;
	 
		while ( timer < time ){
			// Curve output times the total angle gives degrees turned so far. For example, a curve
			// value of 0.8 at the halfway point with angle 2700 gives 2160 degrees.
			float endangle = animationCurve.Evaluate(timer / time) * angle ;
			transform.eulerAngles = new Vector3(0.0f , 0.0f , -(endangle+startAngle));
			timer += Time.deltaTime;
			yield return 0;
		}
		//function for angle to number convert...
		int num = (int)transform.eulerAngles.z / 36 + 1;
		gift(num);
		spinning = false;
		closeBtn.interactable = true;
	}

	//use transform.eulerAngles get angle besed on angle we take random number
	// 360/ 10 = 36 per iteam....
	public void gift(int index){
		// An index outside 1 to 10 leaves msg empty, but the panel still shows.
		string msg = string.Empty;
		switch(index){
			// index always returns 1 extra and because works after 0
			//all these indexes are fallow clockwise
		case 1:
			nonDestruct.instance.CreditCoins(2);
			msg = "You won 2 Gold coins !";
			break;
		case 2:
			nonDestruct.instance.CreditCoins(4);
			msg = "You won FOUR!!! Coins ";
			break;
		case 3:
			nonDestruct.instance.CreditCoins(8);
			msg = "Lucky Spin ! 8 coins winner";
			break;
		case 4: 
			nonDestruct.instance.CreditCoins(2);
			msg = "You won 2 coins , Well done";
			break;

		case 5:
			msg = "Oops! Bad luck. Try again";
			break;

		case 6:
			nonDestruct.instance.CreditCoins(2);
			msg = "You won 2 coins , Good Spin";
			break;
		case 7:
			// Tickets are added straight to dataManager, so the label is refreshed here rather
			// than through the coin event.
			dataManager.spinTicketCount += 2;
			ticketCount.text = dataManager.spinTicketCount.ToString();
			msg = "You won 2 Free Spin ticket";
			break;
			case 8:
			nonDestruct.instance.CreditCoins(2);
			msg = "You won 2 Gold coins !";
			break;
		 
			case 9:
			nonDestruct.instance.CreditCoins(10);
			msg = "Big Win!!! You won 10 coins !";
			break;
			case 10:
			nonDestruct.instance.CreditCoins(5);
			msg = "You won 5 coins , Well done";
			break;
		}
		 showWinPanel(msg);
	}
}
