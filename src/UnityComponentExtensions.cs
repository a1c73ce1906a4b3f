using System.Collections.Generic;
using UnityEngine;

public static class UnityComponentExtensions
{
	public static Transform[] GetChildren(this Transform t) { throw new System.NotImplementedException(); }
	public static void Flip(this Transform t) { throw new System.NotImplementedException(); }
	public static void SetLocalZ(this Transform t, float z) { throw new System.NotImplementedException(); }
	public static void SetEulerZ(this Transform t, float z) { throw new System.NotImplementedException(); }
	public static bool IsCloseToPosition(this Transform t, Vector3 position) { throw new System.NotImplementedException(); }
	public static T AddComponentIfNull<T>(this GameObject go) where T : Component { throw new System.NotImplementedException(); }
	public static void Flip(this HingeJoint2D hinge) { throw new System.NotImplementedException(); }
	public static void JoinAnchors(this HingeJoint2D hinge) { throw new System.NotImplementedException(); }
	public static HingeJoint2D Reset(this HingeJoint2D hinge) { throw new System.NotImplementedException(); }
	public static void SetLimits(this HingeJoint2D hinge, float min, float max, bool useLimits) { throw new System.NotImplementedException(); }
	public static void AddTorqueTowards(this Rigidbody2D body, float targetAngle, float force) { throw new System.NotImplementedException(); }
	public static bool Slice(this BoxCollider2D collider, Vector2 hitPoint, ref Vector2 size, ref Vector2 offset, bool splitX, float minSize) { throw new System.NotImplementedException(); }
}
