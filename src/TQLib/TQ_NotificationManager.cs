/*
 * Starts OneSignal in Start with IDs from TQ_Constanst, passing a handler that ignores incoming
 * notifications.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TQLib {
	public class TQ_NotificationManager : MonoBehaviour {

		void Start () {
			OneSignal.Init(TQ_Constanst.oneSignalID,TQ_Constanst.googleProjectNo,HandleNotification);
		}
		
		private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
		{
		}
		
	}


}
