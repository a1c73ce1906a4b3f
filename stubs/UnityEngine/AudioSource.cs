using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public float volume { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public float pitch { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public bool loop { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public bool mute { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public void Play() { throw new System.NotImplementedException(); }
		public void Stop() { throw new System.NotImplementedException(); }
		public void Pause() { throw new System.NotImplementedException(); }
		public void UnPause() { throw new System.NotImplementedException(); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { throw new System.NotImplementedException(); }
	}
}
