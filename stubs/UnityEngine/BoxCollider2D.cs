using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
