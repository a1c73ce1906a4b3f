using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnchoredJoint2D : Joint2D
	{
		public Vector2 anchor { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Vector2 connectedAnchor { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
