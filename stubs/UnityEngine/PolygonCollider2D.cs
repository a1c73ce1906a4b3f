using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class PolygonCollider2D : Collider2D
	{
		public Vector2[] points { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public void SetPath(int index, Vector2[] points) { throw new System.NotImplementedException(); }
	}
}
