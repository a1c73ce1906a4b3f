using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class PointEffector2D : Effector2D
	{
		public float forceMagnitude { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
