using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public bool enableCollision { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
