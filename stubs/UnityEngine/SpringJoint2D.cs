using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class SpringJoint2D : AnchoredJoint2D
	{
		public bool autoConfigureDistance { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public float frequency { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public float dampingRatio { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
