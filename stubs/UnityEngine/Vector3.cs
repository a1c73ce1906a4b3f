using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;
		public Vector3(float x, float y, float z) : this() { throw new System.NotImplementedException(); }
		public Vector3(float x, float y) : this() { throw new System.NotImplementedException(); }
		public static Vector3 zero { get { throw new System.NotImplementedException(); } }
		public static Vector3 one { get { throw new System.NotImplementedException(); } }
		public static Vector3 up { get { throw new System.NotImplementedException(); } }
		public static Vector3 left { get { throw new System.NotImplementedException(); } }
		public static Vector3 right { get { throw new System.NotImplementedException(); } }
		public static Vector3 forward { get { throw new System.NotImplementedException(); } }
		public float magnitude { get { throw new System.NotImplementedException(); } }
		public float sqrMagnitude { get { throw new System.NotImplementedException(); } }
		public Vector3 normalized { get { throw new System.NotImplementedException(); } }
		public static Vector3 Cross(Vector3 lhs, Vector3 rhs) { throw new System.NotImplementedException(); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { throw new System.NotImplementedException(); }
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) { throw new System.NotImplementedException(); }
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) { throw new System.NotImplementedException(); }
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed, float deltaTime) { throw new System.NotImplementedException(); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
		public static Vector3 operator *(Vector3 a, float d) { throw new System.NotImplementedException(); }
		public static Vector3 operator /(Vector3 a, float d) { throw new System.NotImplementedException(); }
		public static bool operator ==(Vector3 lhs, Vector3 rhs) { throw new System.NotImplementedException(); }
		public static bool operator !=(Vector3 lhs, Vector3 rhs) { throw new System.NotImplementedException(); }
		public override bool Equals(object other) { throw new System.NotImplementedException(); }
		public override int GetHashCode() { throw new System.NotImplementedException(); }
	}
}
