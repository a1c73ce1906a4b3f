using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class PhysicsMaterial2D : Object
	{
		public float bounciness { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public float friction { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
