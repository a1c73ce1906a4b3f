using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct ContactPoint2D
	{
		public Vector2 point { get { throw new System.NotImplementedException(); } }
		public Vector2 normal { get { throw new System.NotImplementedException(); } }
	}
}
