using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public void Emit(int count) { throw new System.NotImplementedException(); }
		public void Play() { throw new System.NotImplementedException(); }
		public void Play(bool withChildren) { throw new System.NotImplementedException(); }
		public void Stop() { throw new System.NotImplementedException(); }
		public void Stop(bool withChildren) { throw new System.NotImplementedException(); }
	}
}
