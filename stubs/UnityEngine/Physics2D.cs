using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Physics2D
	{
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) { throw new System.NotImplementedException(); }
		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results) { throw new System.NotImplementedException(); }
	}
}
