// Stand-ins for the StartApp and AdTapsy ad plug-ins: no ad network is reached; they print what they would show.
using UnityEngine;

namespace StartApp {
	public static class StartAppWrapper {
		public enum BannerType { AUTOMATIC }
		public enum BannerPosition { BOTTOM }

		public static void loadAd() {
			Debug.Log("StartApp: ad loaded");
		}

		// No ad takes the back press, so the game handles it.
		public static bool onBackPressed(string gameObjectName) {
			return false;
		}

		public static void addBanner(BannerType type, BannerPosition position) {
			Debug.Log("StartApp: banner shown at " + position);
		}

		public static void removeBanner(BannerPosition position) {
			Debug.Log("StartApp: banner removed at " + position);
		}
	}
}

public class AdTapsy {
	public delegate void ATDelegate();
	public static event ATDelegate OnAdShown;
	public static event ATDelegate OnAdSkipped;
	public static event ATDelegate OnAdFailedToShow;
	public static event ATDelegate OnAdClicked;
	static bool sessionStarted;

	public static void StartSessionAndroid(string appId) {
		sessionStarted = true;
		Debug.Log("AdTapsy: session started");
	}

	public static bool isAdReadyToShow() {
		return sessionStarted;
	}

	public static void ShowInterstitial() {
		Debug.Log("AdTapsy: interstitial shown");
		if (OnAdShown != null) {
			OnAdShown();
		}
	}
}
