/*
 * Sets a scene-wide instance in Awake. Posting and showing scores do nothing in this code.
 */
using UnityEngine;
using TQLib;
public class TQ_LeaderboardManager : MonoBehaviour {

	public static TQ_LeaderboardManager instance {get;private set;}
	
	void Awake(){
		instance = this;
	}
	void Start(){
	}
	public void postScore(int score) { }
	
	public void showLeaderboard(int score) { }
	
}
