// Stand-ins for the phone's services: OneSignal notifications, the Diffusion share sheet, the list of
// installed apps (TQHelper, empty unless a test fills it) and PlayerPrefsX arrays over PlayerPrefs.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OneSignal {
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	public static void Init(string appId, string googleProjectNumber, NotificationReceived notificationDelegate) {
		Debug.Log("OneSignal: registered " + appId);
	}
}

public class Diffusion : MonoBehaviour {
	public void Share(string content, string url, string imagePath = null) {
		Debug.Log("Diffusion: share \"" + content + "\" " + url + " " + imagePath);
	}
}

public class TQHelper : MonoBehaviour {
	public static TQHelper instance {get; private set;}
	public List<string> installedApps;

	void Awake() {
		instance = this;
	}

	public bool isAppInstalled(string bundleID, string urlScheme) {
		return installedApps.Contains(bundleID);
	}
}

public static class PlayerPrefsX {
	// Stored as comma-separated numbers.
	public static int[] GetIntArray(string key) {
		string value = PlayerPrefs.GetString(key);
		return value == "" ? new int[0] : value.Split(',').Select(int.Parse).ToArray();
	}
}
