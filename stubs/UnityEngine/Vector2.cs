using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;
		public Vector2(float x, float y) : this() { throw new System.NotImplementedException(); }
		public static Vector2 zero { get { throw new System.NotImplementedException(); } }
		public static Vector2 up { get { throw new System.NotImplementedException(); } }
		public static Vector2 left { get { throw new System.NotImplementedException(); } }
		public static Vector2 right { get { throw new System.NotImplementedException(); } }
		public float magnitude { get { throw new System.NotImplementedException(); } }
		public float sqrMagnitude { get { throw new System.NotImplementedException(); } }
		public Vector2 normalized { get { throw new System.NotImplementedException(); } }
		public static float Distance(Vector2 a, Vector2 b) { throw new System.NotImplementedException(); }
		public static float Angle(Vector2 from, Vector2 to) { throw new System.NotImplementedException(); }
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { throw new System.NotImplementedException(); }
		public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta) { throw new System.NotImplementedException(); }
		public static Vector2 SmoothDamp(Vector2 current, Vector2 target, ref Vector2 currentVelocity, float smoothTime) { throw new System.NotImplementedException(); }
		public static Vector2 operator +(Vector2 a, Vector2 b) { throw new System.NotImplementedException(); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { throw new System.NotImplementedException(); }
		public static Vector2 operator *(Vector2 a, float d) { throw new System.NotImplementedException(); }
		public static Vector2 operator /(Vector2 a, float d) { throw new System.NotImplementedException(); }
		public static bool operator ==(Vector2 lhs, Vector2 rhs) { throw new System.NotImplementedException(); }
		public static bool operator !=(Vector2 lhs, Vector2 rhs) { throw new System.NotImplementedException(); }
		public static implicit operator Vector2(Vector3 v) { throw new System.NotImplementedException(); }
		public static implicit operator Vector3(Vector2 v) { throw new System.NotImplementedException(); }
		public override bool Equals(object other) { throw new System.NotImplementedException(); }
		public override int GetHashCode() { throw new System.NotImplementedException(); }
	}
}
