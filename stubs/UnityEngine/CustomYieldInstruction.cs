using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { throw new System.NotImplementedException(); } }
		public bool MoveNext() { throw new System.NotImplementedException(); }
		public void Reset() { throw new System.NotImplementedException(); }
	}
}
