// Stand-in for an ad on screen (used by the Unity Ads and Google Mobile Ads stand-ins): a hidden object that lets an ad play for a few seconds of unscaled game time, then calls back and goes away.
using System;

namespace UnityEngine.Advertisements
{
	internal sealed class AdPlayback : MonoBehaviour
	{
		// How long every ad plays, in unscaled game seconds.
		internal const float Seconds = 2f;

		float left;
		Action finished;

		// The playing ad; it counts as gone once finished or destroyed (a scene unloaded mid-ad).
		internal static AdPlayback Play(string what, Action finished)
		{
			var holder = new GameObject("Ad playing: " + what);
			AdPlayback playback = holder.AddComponent<AdPlayback>();
			playback.left = Seconds;
			playback.finished = finished;
			return playback;
		}

		void Update()
		{
			left -= Time.unscaledDeltaTime;
			if (left > 0f || finished == null)
				return;
			Action done = finished;
			finished = null;
			Destroy(gameObject);
			done();
		}
	}
}
