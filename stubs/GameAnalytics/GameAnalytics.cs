// Stand-in for the GameAnalytics SDK: each event call logs the event it would send.
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

	public static class GameAnalytics
	{
		public static void NewDesignEvent(string eventName)
		{
			Debug.Log("GameAnalytics design event: " + eventName);
		}

		public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
		{
			Debug.Log("GameAnalytics progression event: " + progressionStatus + ":" + progression01);
		}
	}
}
