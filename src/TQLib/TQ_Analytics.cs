/*
 * Exposes one scene-wide instance, set in Awake, that forwards an event name and its key-value
 * data to Unity Analytics as a custom event.
 */
using UnityEngine; 
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;
using SimpleJSON;
namespace TQLib {
	public class TQ_Analytics : MonoBehaviour {
		
		public static TQ_Analytics instance;

		void Awake(){
			instance = this;
		}

		public void recordEvent(string EventName,IDictionary<string,object> eventData){
			Analytics.CustomEvent(EventName,eventData);
		}
		
	}


}
