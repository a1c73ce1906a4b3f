using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Gyroscope
	{
		public bool enabled { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Vector3 rotationRate { get { throw new System.NotImplementedException(); } }
	}
}
