// Stand-in for Unity's AudioSource: no sound, only play state (by the clip's length in unscaled game time), volume and a count of one-shots.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		bool playing;
		bool paused;
		float startedAt;    // Time.realtimeSinceStartup when play (re)started
		float startOffset;  // clip seconds already played when it started

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }

		// How many one-shots were played.
		public int oneShotCount { get; private set; }

		float played { get { return startOffset + (Time.realtimeSinceStartup - startedAt) * pitch; } }

		public bool isPlaying
		{
			get { return playing && !paused && clip != null && (loop || played < clip.length); }
		}

		public void Play()
		{
			playing = clip != null;
			paused = false;
			startOffset = 0f;
			startedAt = Time.realtimeSinceStartup;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
		}

		public void Pause()
		{
			if (playing && !paused)
			{
				startOffset = played;
				paused = true;
			}
		}

		public void UnPause()
		{
			if (playing && paused)
			{
				paused = false;
				startedAt = Time.realtimeSinceStartup;
			}
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null)
				return;
			oneShotCount++;
		}
	}
}
