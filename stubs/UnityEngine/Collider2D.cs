using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Vector2 offset { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Bounds bounds { get { throw new System.NotImplementedException(); } }
		public PhysicsMaterial2D sharedMaterial { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
