// Stand-in for Unity's AudioClip: a silent clip with a name and a length in seconds.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public int samples { get; private set; }
		public int frequency { get; private set; } = 44100;

		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			var clip = new AudioClip { samples = lengthSamples, frequency = frequency };
			clip.name = name;
			return clip;
		}
	}
}
