// Stand-in for Unity's Rigidbody2D: mass, velocity, forces, drag, gravity scale; Physics2D.Simulate moves its transform each step.
using System;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public enum CollisionDetectionMode2D { Discrete, Continuous }

	// The body's place is its transform's: position reads and writes the transform, so a body that is the child
	// of another moves with it and adds its own motion.
	public sealed class Rigidbody2D : Component
	{
		float m_Mass = 1f, m_AngularDrag = 0.05f, m_GravityScale = 1f;
		float m_Inertia = -1f;   // below 0: worked out from the colliders
		bool m_IsKinematic, m_Simulated = true, m_UseAutoMass;
		Vector2 m_Velocity;
		float m_AngularVelocity;
		CollisionDetectionMode2D m_CollisionDetection;

		// Pending until the next step; a new copy starts awake and with nothing pending.
		[NonSerialized] Vector2 force;
		[NonSerialized] bool sleeping, moving;
		[NonSerialized] Vector2 moveTarget;
		[NonSerialized] Vector2 stepVelocity;   // of the last MovePosition step
		[NonSerialized] bool movedLastStep;

		public Vector2 position
		{
			get { return transform.position; }
			set { Vector3 p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); }
		}

		public Vector2 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; if (value.sqrMagnitude > 0f) sleeping = false; }
		}

		// Degrees per second, counter-clockwise.
		public float angularVelocity
		{
			get { return m_AngularVelocity; }
			set { m_AngularVelocity = value; if (value != 0f) sleeping = false; }
		}

		// With useAutoMass: the area of the body's colliders (density 1).
		public float mass
		{
			get
			{
				if (!m_UseAutoMass) return m_Mass;
				float area = 0f;
				foreach (Collider2D c in OwnColliders()) area += c.WorldArea();
				return area > 0f ? area : m_Mass;
			}
			set { m_Mass = Math.Max(value, 0.0001f); }
		}

		// Rotational inertia; unless set, mass * (w² + h²) / 12 of the box around the body's colliders (0 without colliders).
		public float inertia
		{
			get
			{
				if (m_Inertia >= 0f) return m_Inertia;
				bool any = false;
				float minX = 0, minY = 0, maxX = 0, maxY = 0;
				foreach (Collider2D c in OwnColliders())
				{
					Physics2D.Shape s = c.WorldShape();
					minX = any ? Math.Min(minX, s.minX) : s.minX; maxX = any ? Math.Max(maxX, s.maxX) : s.maxX;
					minY = any ? Math.Min(minY, s.minY) : s.minY; maxY = any ? Math.Max(maxY, s.maxY) : s.maxY;
					any = true;
				}
				if (!any) return 0f;
				float w = maxX - minX, h = maxY - minY;
				return mass * (w * w + h * h) / 12f;
			}
			set { m_Inertia = Math.Max(value, 0f); }
		}

		public float gravityScale { get { return m_GravityScale; } set { m_GravityScale = value; } }
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		public bool simulated { get { return m_Simulated; } set { m_Simulated = value; } }
		public bool useAutoMass { get { return m_UseAutoMass; } set { m_UseAutoMass = value; } }
		public CollisionDetectionMode2D collisionDetectionMode { get { return m_CollisionDetection; } set { m_CollisionDetection = value; } }

		// Force: applied over the next step. Impulse: changes the velocity at once.
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse) m_Velocity += force / mass;
			else this.force += force;
			sleeping = false;
		}

		// The body goes to `position` at the next step (a kinematic body meets others with the speed that took it there).
		public void MovePosition(Vector2 position)
		{
			moving = true;
			moveTarget = position;
			sleeping = false;
		}

		// Stops the body (velocity, forces) until something moves it again (velocity, force, MovePosition).
		public void Sleep()
		{
			sleeping = true;
			m_Velocity = Vector2.zero;
			m_AngularVelocity = 0f;
			force = Vector2.zero;
		}

		// One physics step: forces, gravity and drag change the velocities of a dynamic body; then the body moves by its
		// velocity (kinematic ones too) or to its MovePosition target.
		internal void Step(float dt)
		{
			movedLastStep = false;
			if (!m_Simulated || sleeping) return;
			if (!m_IsKinematic)
			{
				float m = mass;
				m_Velocity += (Physics2D.gravity * m_GravityScale + force / m) * dt;
				m_AngularVelocity *= 1f / (1f + dt * m_AngularDrag);
			}
			force = Vector2.zero;

			if (moving)
			{
				Vector3 p = transform.position;
				stepVelocity = (moveTarget - (Vector2)p) / dt;
				movedLastStep = true;
				moving = false;
				transform.position = new Vector3(moveTarget.x, moveTarget.y, p.z);
			}
			else if (m_Velocity.sqrMagnitude > 0f)
			{
				Vector3 p = transform.position;
				transform.position = new Vector3(p.x + m_Velocity.x * dt, p.y + m_Velocity.y * dt, p.z);
			}

			if (m_AngularVelocity != 0f)
				transform.rotation = Quaternion.AngleAxis(m_AngularVelocity * dt, Vector3.forward) * transform.rotation;
		}

		// The speed of the body in the world: its own (or that of its last MovePosition) plus that of a body it is the child of.
		internal Vector2 WorldVelocity()
		{
			Vector2 v = movedLastStep ? stepVelocity : m_Velocity;
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				Rigidbody2D parentBody = t.gameObject.GetComponent<Rigidbody2D>();
				if (parentBody != null) return v + parentBody.WorldVelocity();
			}
			return v;
		}

		System.Collections.Generic.IEnumerable<Collider2D> OwnColliders()
		{
			foreach (Collider2D c in gameObject.GetComponentsInChildren<Collider2D>(true))
				if (c.attachedRigidbody == this) yield return c;
		}
	}
}
