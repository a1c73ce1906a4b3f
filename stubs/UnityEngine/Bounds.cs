using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Vector3 size { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Vector3 extents { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
