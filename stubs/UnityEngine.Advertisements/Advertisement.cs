// Stand-in for the Unity Ads service: an ad is always ready and, when shown, plays to its end (AdPlayback) and reports Finished; `unavailable` (only tests set it) makes it never ready and Failed.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed, Skipped, Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		// Tests only: no ad can be shown.
		public static bool unavailable;

		static AdPlayback playing;

		public static bool isShowing { get { return playing != null; } }

		public static bool IsReady() { return IsReady(null); }

		public static bool IsReady(string placementId) { return !unavailable && !isShowing; }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Action<ShowResult> callback = showOptions != null ? showOptions.resultCallback : null;
			if (!IsReady(placementId))
			{
				Debug.Log("[ads] Unity Ads: no ad to show for " + placementId);
				if (callback != null)
					callback(ShowResult.Failed);
				return;
			}
			Debug.Log("[ads] Unity Ads: showing " + placementId);
			playing = AdPlayback.Play("Unity Ads " + placementId, () =>
			{
				playing = null;
				Debug.Log("[ads] Unity Ads: " + placementId + " watched to the end");
				if (callback != null)
					callback(ShowResult.Finished);
			});
		}
	}
}
