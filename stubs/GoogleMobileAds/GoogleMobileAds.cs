// Stand-in for the Google Mobile Ads SDK: an interstitial loads at once and, when shown, is closed straight away as if by the user.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded, destroyed;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			if (destroyed)
				return;
			loaded = true;
			Debug.Log("AdMob interstitial loaded (" + adUnitId + ")");
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (destroyed || !loaded)
				return;
			Debug.Log("AdMob interstitial shown (" + adUnitId + ")");
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			loaded = false;
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			destroyed = true;
			loaded = false;
		}
	}
}
