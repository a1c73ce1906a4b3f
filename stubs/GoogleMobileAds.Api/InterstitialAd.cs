using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		public InterstitialAd(string adUnitId) { throw new System.NotImplementedException(); }
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;
		public void LoadAd(AdRequest request) { throw new System.NotImplementedException(); }
		public bool IsLoaded() { throw new System.NotImplementedException(); }
		public void Show() { throw new System.NotImplementedException(); }
		public void Destroy() { throw new System.NotImplementedException(); }
	}
}
