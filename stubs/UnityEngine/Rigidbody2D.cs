using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		public Vector2 position { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Vector2 velocity { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public float angularVelocity { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public float inertia { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public bool isKinematic { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public bool useAutoMass { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public CollisionDetectionMode2D collisionDetectionMode { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public void AddForce(Vector2 force) { throw new System.NotImplementedException(); }
		public void MovePosition(Vector2 position) { throw new System.NotImplementedException(); }
		public void Sleep() { throw new System.NotImplementedException(); }
	}
}
