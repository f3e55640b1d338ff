/*
 * Fetches a JSON list of cross-promotion ads and turns the entries under TQ_Constanst.platform
 * into adInfo objects. Ads whose app is already installed are dropped. If any remain, OnAdReceived
 * is raised, and unless ads were removed by purchase, the first ad's image is downloaded and shown
 * full screen. The first launch only sets the "fsp" preference and skips the whole chain. Ads[0]
 * is the ad that is both displayed and opened by openStoreLink.
 */
using UnityEngine; 
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using SimpleJSON;
namespace TQLib {
	/// <summary>
	/// Holds one ad entry. Most fields come from same-named JSON keys; YesString, NoString, PURL
	/// and LURL come from "YesButton", "NoButton", "PIURL" and "LIURL".
	/// </summary>
	[Serializable]
	public class adInfo {
		public string appName;
		public string urlScheme ;
		public string bundleID ;
		public string ButtonTitle ;
		public string AlertTitle ;
		public string AlertContent ;
		public string YesString;
		public string NoString;
		public string PURL;
		public string LURL;
		public string AppID;
		public List<string> bundleIDCheck = new List<string> ();

	}
	public class TQ_CrossAdManager : MonoBehaviour {
		public Text logText;
		/// <summary>
		/// Rebuilt in Start. After checkAppStatus it holds only ads whose apps are not installed.
		/// </summary>
		public List<adInfo> Ads;
		public Image adImage; //image added in full screen ad.
		public GameObject fullScreenObject;
		//bool activity
		bool adAvailable;
		/// <summary>
		/// Once true, later calls to showFullScreenAd return early, so the ad shows at most once
		/// per instance.
		/// </summary>
		public bool popUpAdShown;

		public bool internetIsConnected;
		public static TQ_CrossAdManager instance {get;private set;}

		public delegate void adReceived();
     	/// <summary>
     	/// Raised before the remove-ads check, so listeners hear of an ad even when no full-screen
     	/// ad follows.
     	/// </summary>
     	public static event adReceived OnAdReceived;


		void Awake(){
			instance = this;
		}
		void Start ()
		{
			Ads = new List<adInfo>();
			Debug.Log ("Downloading JSON File");
			//Skip the first launch before displaying Full screen Ad
			if (PlayerPrefs.GetInt ("fsp") != 1) {
				PlayerPrefs.SetInt ("fsp", 1);
				return;
			} 
			//calling server req in every start
			StartCoroutine (downloadJSONFile ());
		}
		IEnumerator downloadJSONFile() {
		
			yield return null ; 
		
 			WWW www = new WWW(TQ_Constanst.crossAdUrl);
			yield return www;
		
			// On error the coroutine stops, Ads stays empty and no event is raised.
			if (www.error != null){
					Debug.Log (www.error.ToString());
					yield break;
			} 
			//now json ready call parsing function...
			Debug.Log ("Json Received");
			internetIsConnected = true;
			ParseJSON (www.text);
		} 

		void ParseJSON(string JSONString) {

			//////////////////
			//example of JSON sting 
			//{"Android":{"AppName":"Dumb Ways To Die","UrlScheme":"market",
			//"BundleID":"com.kiloo.subwaysurf","ButtonTitle":"GET THIS GAMER",
			//"AlertTitle":"QUIT THIS GAME?","AlertContent":"Go download DumbWays to die!"}}
			//JSON string to JSON.Parse
			JSONNode jsonStore = JSON.Parse (JSONString);
			string platform = TQ_Constanst.platform;
			for (int i = 0 ; i < jsonStore[platform].Count ; i++){
			
				adInfo info = new adInfo();
				info.appName = jsonStore[platform][i] ["AppName"].Value;
				info.urlScheme = jsonStore[platform][i] ["UrlScheme"].Value;
				info.bundleID =   jsonStore[platform][i] ["BundleID"].Value;

				info.ButtonTitle = jsonStore[platform][i] ["ButtonTitle"].Value;
				info.AlertTitle = jsonStore[platform][i] ["AlertTitle"].Value;
				info.AlertContent = jsonStore[platform][i] ["AlertContent"].Value;
				info.YesString = jsonStore[platform][i] ["YesButton"].Value;
				info.NoString = jsonStore[platform][i] ["NoButton"].Value;
				info.PURL = jsonStore[platform][i] ["PIURL"].Value;
				info.LURL = jsonStore[platform][i] ["LIURL"].Value;
				info.AppID = jsonStore[platform][i] ["AppID"].Value;
				string bID = jsonStore[platform][i] ["BundleIDCheck"].Value;
				//we need split value when store multiple bundleIDs
				info.bundleIDCheck = bID.Split(',').ToList();
				Debug.Log (info.appName);
				Debug.Log ("Bundle ID " + string.Join (", ", info.bundleIDCheck));
				//Add values to JSon Object....
				Ads.Add (info); 
			}
			checkAppStatus ();
		}

		bool isInstalled(adInfo info) {
			//AppInstance have default url , uri scheme isAppInstalled function adding automatically ...
			//for Android its market url...
			foreach(string bundleID in info.bundleIDCheck) {
				// Returns true at the first bundle ID reported installed. An ad with no IDs counts
				// as not installed.
				if(TQHelper.instance.isAppInstalled(bundleID, info.urlScheme )) {
					Debug.Log(bundleID + " is installed");
					return true;
				}
			}
			return false;
		}

		void checkAppStatus() {
			// Matches are collected first and removed afterwards, because removing from Ads inside
			// the foreach over it would throw.
			List<adInfo> removeApp = new List<adInfo>();
			foreach(adInfo info in Ads) {
				if(isInstalled(info))
					removeApp.Add(info);
			}
			foreach(adInfo info in removeApp) {
				if(Ads.Contains(info))
				{
					Ads.Remove(info);
				}
			}
			if(Ads.Count > 0) 
			{
				adAvailable = true;//now we got some thing to show..

				if(OnAdReceived != null)
					OnAdReceived();
				if(dataManager.removeAdsPurchased)
					return;
					StartCoroutine(DownloadAdImage());
			}

			
		}

		IEnumerator DownloadAdImage() {
			string URL = string.Empty;
				// Landscape left or right selects the landscape image URL; any other orientation
				// selects the portrait one.
				if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
					URL = Ads [0].LURL;
				else
					URL = Ads [0].PURL;

			Debug.Log("Downloading ad image" + URL);

			WWW www = new WWW(URL);
			yield return www;
			
			if (www.error != null){
				Debug.Log (www.error.ToString());
				yield break;
			}
			
			Texture2D texture = www.texture;
			// The sprite covers the whole downloaded texture, with its pivot at the centre.
			adImage.sprite = Sprite.Create(texture,new Rect(0,0,texture.width,texture.height),new Vector2(0.5f,0.5f));
			showFullScreenAd ();
		}		

		public void openStoreLink() {
			hideFullScreenAd ();
			//market://details?id=com.io.liteoutbreak
			string myUrlToOpen  = "market://details?id=" + Ads [0].bundleID;
			//appURLSchema appName = market
			//bundleID = Id.
			Application.OpenURL (myUrlToOpen);
		}

		public void showFullScreenAd(){
			Debug.Log ("showing full screen ad");
			if(popUpAdShown || !adAvailable) return;
			TQ_Analytics.instance.recordEvent("fullScrenAd",new Dictionary<string, object>{{"shown",true}});
			fullScreenObject.SetActive(true);
			popUpAdShown = true;
		}

		public void hideFullScreenAd(){
			// The slide-out starts 0.7 s later.
			Invoke("hideFullScreenAdAction",0.7f);
		}

		void hideFullScreenAdAction(){
			TQ_Analytics.instance.recordEvent("fullScrenAd",new Dictionary<string, object>{{"want",false}});
			// Slides the ad down by the screen height over 0.3 s. The object stays active, and
			// popUpAdShown stays true.
			fullScreenObject.transform.DOMoveY(-Screen.height,0.3f).SetEase(Ease.Linear);
		}
	}

}
