using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class RelativeJoint2D : Joint2D
	{
		public float maxForce { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
