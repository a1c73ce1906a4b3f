using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;
		public Quaternion(float x, float y, float z, float w) : this() { throw new System.NotImplementedException(); }
		public static Quaternion AngleAxis(float angle, Vector3 axis) { throw new System.NotImplementedException(); }
		public static Vector3 operator *(Quaternion rotation, Vector3 point) { throw new System.NotImplementedException(); }
	}
}
