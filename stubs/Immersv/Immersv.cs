// Stand-in for the Immersv ad SDK: an ad is ready for its placement at once after LoadAd and used up once played.
using System.Collections.Generic;
using UnityEngine;

namespace Immersv
{
	public static class ImmersvSDK
	{
		static readonly HashSet<string> ready = new HashSet<string>();

		public static void LoadAd(string placementId, System.Action onReady)
		{
			ready.Add(placementId);
			onReady?.Invoke();
		}

		public static void PlayAd(string placementId, bool stereo)
		{
			if (ready.Remove(placementId))
				Debug.Log("Immersv ad played " + (stereo ? "stereo" : "monoscopic"));
			else
				Debug.Log("Immersv: no ad ready for placement " + placementId);
		}
	}
}
