// Stand-in for the Google Mobile Ads (AdMob) plugin's shared parts: the `unavailable` switch (only tests set it; ads then fail to load), requests and event arguments.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		// Tests only: every ad fails to load (OnAdFailedToLoad) and none is ever loaded.
		public static bool unavailable;

		// An ad's LoadAd answers at once: OnAdLoaded when loaded, else OnAdFailedToLoad.
		internal static void Answer(object ad, string what, bool loaded, EventHandler<EventArgs> onLoaded, EventHandler<AdFailedToLoadEventArgs> onFailed)
		{
			Debug.Log("[ads] " + what + (loaded ? ": loaded" : ": no fill"));
			if (loaded && onLoaded != null)
				onLoaded(ad, EventArgs.Empty);
			else if (!loaded && onFailed != null)
				onFailed(ad, new AdFailedToLoadEventArgs { Message = "No fill" });
		}
	}

	public enum Gender
	{
		Male
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class Reward : EventArgs { }

	// What the game asks for; the stand-in serves the same ad whatever it asks.
	public class AdRequest
	{
		public List<string> TestDevices { get; } = new List<string>();
		public List<string> Keywords { get; } = new List<string>();
		public Gender? Gender { get; private set; }
		public bool? TagForChildDirectedTreatment { get; private set; }
		public Dictionary<string, string> Extras { get; } = new Dictionary<string, string>();

		public class Builder
		{
			readonly AdRequest request = new AdRequest();

			public AdRequest.Builder AddTestDevice(string deviceId) { request.TestDevices.Add(deviceId); return this; }
			public AdRequest.Builder AddKeyword(string keyword) { request.Keywords.Add(keyword); return this; }
			public AdRequest.Builder SetGender(Gender gender) { request.Gender = gender; return this; }
			public AdRequest.Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) { request.TagForChildDirectedTreatment = tagForChildDirectedTreatment; return this; }
			public AdRequest.Builder AddExtra(string key, string value) { request.Extras[key] = value; return this; }
			public AdRequest Build() { return request; }
		}
	}
}
