using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct JointMotor2D
	{
		public float motorSpeed { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public float maxMotorTorque { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
