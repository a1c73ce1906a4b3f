using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class CanvasGroup : Component
	{
		public float alpha { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
