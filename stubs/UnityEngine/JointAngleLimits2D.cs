using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct JointAngleLimits2D
	{
		public float min { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public float max { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
