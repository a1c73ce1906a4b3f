// Stand-in for the Google Mobile Ads rewarded video (one shared instance): LoadAd loads at once (OnAdLoaded, or OnAdFailedToLoad when MobileAds.unavailable); Show raises OnAdOpening and OnAdStarted, and after playing OnAdRewarded then OnAdClosed.
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace GoogleMobileAds.Api
{
	public class RewardBasedVideoAd
	{
		static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();

		bool loaded;
		string adUnitId;

		RewardBasedVideoAd() { }

		public static RewardBasedVideoAd Instance { get { return instance; } }

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			// The ad unit id only labels the log lines in this stub, while the real plugin loads
			// the ad from that unit.
			this.adUnitId = adUnitId;
			loaded = !MobileAds.unavailable;
			MobileAds.Answer(this, "AdMob rewarded video " + adUnitId, loaded, OnAdLoaded, OnAdFailedToLoad);
		}

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			Debug.Log("[ads] AdMob rewarded video " + adUnitId + ": showing");
			if (OnAdOpening != null)
				OnAdOpening(this, EventArgs.Empty);
			if (OnAdStarted != null)
				OnAdStarted(this, EventArgs.Empty);
			AdPlayback.Play("AdMob rewarded video", () =>
			{
				Debug.Log("[ads] AdMob rewarded video " + adUnitId + ": watched, reward given, closed");
				if (OnAdRewarded != null)
					OnAdRewarded(this, new Reward());
				if (OnAdClosed != null)
					OnAdClosed(this, EventArgs.Empty);
			});
		}
	}
}
