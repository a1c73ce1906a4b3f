// Stand-in for the Google Mobile Ads interstitial ad: LoadAd loads at once (OnAdLoaded, or OnAdFailedToLoad when MobileAds.unavailable); Show opens it (OnAdOpening) and it closes by itself when played (OnAdClosed).
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;
		bool destroyed;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public void LoadAd(AdRequest request)
		{
			if (destroyed)
				return;
			loaded = !MobileAds.unavailable;
			MobileAds.Answer(this, "AdMob interstitial " + adUnitId, loaded, OnAdLoaded, OnAdFailedToLoad);
		}

		public bool IsLoaded() { return loaded && !destroyed; }

		public void Show()
		{
			if (!IsLoaded())
				return;
			loaded = false;
			Debug.Log("[ads] AdMob interstitial " + adUnitId + ": showing");
			if (OnAdOpening != null)
				OnAdOpening(this, EventArgs.Empty);
			AdPlayback.Play("AdMob interstitial", () =>
			{
				Debug.Log("[ads] AdMob interstitial " + adUnitId + ": closed");
				if (OnAdClosed != null)
					OnAdClosed(this, EventArgs.Empty);
			});
		}

		public void Destroy()
		{
			destroyed = true;
			loaded = false;
		}
	}
}
