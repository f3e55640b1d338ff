namespace TQLib {
	public static class TQ_Constanst {
		/// <summary>
		/// The platform value below selects which top-level key of this JSON ParseJSON reads.
		/// </summary>
		public static string crossAdUrl   = "http://crossads.example/adR/json/ads.json";
		//add any desired platform {Android or iOS}
		public static string platform = "Android";
		//change onesginalID to notification 
		public static string oneSignalID = "YOUR_ONESIGNAL_APP_ID";
		public static string googleProjectNo = "YOUR_GOOGLE_PROJECT_NUMBER";

		public static string appleAppID = string.Empty;

		public static string androidRateURL = string.Empty;

		public static string leaderboardID = string.Empty;

	}

}
