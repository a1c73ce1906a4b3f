using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Rect
	{
		public Rect(float x, float y, float width, float height) : this() { throw new System.NotImplementedException(); }
		public float x { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public float y { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public float width { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public float height { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Vector2 center { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
