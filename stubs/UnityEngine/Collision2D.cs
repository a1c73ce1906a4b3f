using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collision2D
	{
		public Transform transform { get { throw new System.NotImplementedException(); } }
		public ContactPoint2D[] contacts { get { throw new System.NotImplementedException(); } }
		public Vector2 relativeVelocity { get { throw new System.NotImplementedException(); } }
	}
}
