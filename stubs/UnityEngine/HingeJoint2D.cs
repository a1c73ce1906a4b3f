using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class HingeJoint2D : AnchoredJoint2D
	{
		public bool useMotor { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public bool useLimits { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public JointMotor2D motor { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public JointAngleLimits2D limits { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
