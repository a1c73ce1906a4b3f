using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Vector2 sizeDelta { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
