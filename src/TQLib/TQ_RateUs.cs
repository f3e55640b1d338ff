using UnityEngine;

namespace TQLib {
	public class TQ_RateUs : MonoBehaviour {
		
		
		public static TQ_RateUs instance {get;private set;}
		
		#if UNITY_ANDROID || UNITY_EDITOR
		static public bool  userRated ;
		#elif UNITY_IPHONE || UNITY_EDITOR
		public static bool userRated  = true; // default true for iOS
		#endif
		
		void Awake(){
			instance = this;
		}
		public static bool rateUsShownThisSession = false;
		
		void Start () {
			#if UNITY_ANDROID || UNITY_EDITOR
			if(PlayerPrefs.GetInt("TQuserRated") == 1) {
				userRated = true;
			}
			#elif UNITY_IPHONE
			userRated = true;
			#endif
		}
		public void openRateUsURL(){
			#if UNITY_ANDROID || UNITY_EDITOR
			PlayerPrefs.SetInt("TQuserRated",1);
			userRated = true ;
			string appURL = "itms-apps://itunes.apple.com/app/id" + TQ_Constanst.appleAppID;
			appURL = "market://details?id=com.example.picsAndWord";
			#elif UNITY_IPHONE
			string appURL = "itms-apps://itunes.apple.com/app/idYOUR_APPLE_APP_ID";
			#endif
			
			Application.OpenURL(appURL);
		}
		
	}

}
