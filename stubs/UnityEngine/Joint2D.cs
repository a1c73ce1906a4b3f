// Stand-in for Unity's 2D joints (hinge, spring, distance, slider, wheel, relative): they hold their settings; Physics2D
// does not simulate them, except that two bodies joined with enableCollision off do not collide.
using System;

namespace UnityEngine
{
	[RequireComponent(typeof(Rigidbody2D))]
	public class Joint2D : Behaviour
	{
		Rigidbody2D m_ConnectedRigidBody;
		bool m_EnableCollision;

		// null: the joint holds the body to a point in the world.
		public Rigidbody2D connectedBody { get { return m_ConnectedRigidBody; } set { m_ConnectedRigidBody = value; } }
		public bool enableCollision { get { return m_EnableCollision; } set { m_EnableCollision = value; } }
	}

	public class AnchoredJoint2D : Joint2D
	{
		Vector2 m_Anchor, m_ConnectedAnchor;

		// In the body's local space / the connected body's local space (world space without one).
		public Vector2 anchor { get { return m_Anchor; } set { m_Anchor = value; } }
		public Vector2 connectedAnchor { get { return m_ConnectedAnchor; } set { m_ConnectedAnchor = value; } }
	}

	public sealed class HingeJoint2D : AnchoredJoint2D
	{
		bool m_UseMotor, m_UseLimits;
		JointMotor2D m_Motor = new JointMotor2D { maxMotorTorque = 10000f };
		JointAngleLimits2D m_AngleLimits = new JointAngleLimits2D { min = 0f, max = 359f };

		public bool useMotor { get { return m_UseMotor; } set { m_UseMotor = value; } }
		public bool useLimits { get { return m_UseLimits; } set { m_UseLimits = value; } }
		public JointMotor2D motor { get { return m_Motor; } set { m_Motor = value; } }
		public JointAngleLimits2D limits { get { return m_AngleLimits; } set { m_AngleLimits = value; } }
	}

	public sealed class SpringJoint2D : AnchoredJoint2D
	{
		bool m_AutoConfigureDistance = true;
		float m_Frequency = 1f, m_DampingRatio;

		public bool autoConfigureDistance { get { return m_AutoConfigureDistance; } set { m_AutoConfigureDistance = value; } }
		public float frequency { get { return m_Frequency; } set { m_Frequency = value; } }
		public float dampingRatio { get { return m_DampingRatio; } set { m_DampingRatio = value; } }
	}

	public sealed class DistanceJoint2D : AnchoredJoint2D { }

	public sealed class SliderJoint2D : AnchoredJoint2D { }

	public sealed class WheelJoint2D : AnchoredJoint2D { }

	public sealed class RelativeJoint2D : Joint2D
	{
		float m_MaxForce = 10000f;

		public float maxForce { get { return m_MaxForce; } set { m_MaxForce = value; } }
	}

	// Degrees.
	[Serializable]
	public struct JointAngleLimits2D
	{
		public float min;
		public float max;
	}

	[Serializable]
	public struct JointMotor2D
	{
		public float motorSpeed;
		public float maxMotorTorque;
	}
}
