using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get { throw new System.NotImplementedException(); } }
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<Reward> OnAdRewarded;
		public void LoadAd(AdRequest request, string adUnitId) { throw new System.NotImplementedException(); }
		public bool IsLoaded() { throw new System.NotImplementedException(); }
		public void Show() { throw new System.NotImplementedException(); }
	}
}
