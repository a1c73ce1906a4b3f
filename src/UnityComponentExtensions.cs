using UnityEngine;

// Helpers on Unity components: children, mirroring, poses, hinges, torque and box splitting.
public static class UnityComponentExtensions
{
	// The direct children, in order.
	public static Transform[] GetChildren(this Transform t)
	{
		Transform[] children = new Transform[t.childCount];
		for (int i = 0; i < children.Length; i++)
			children[i] = t.GetChild(i);
		return children;
	}

	// Mirrors the transform's own pose across its parent's y axis (x and z rotation change sign);
	// the owner mirrors its geometry itself.
	public static void Flip(this Transform t)
	{
		Vector3 position = t.localPosition;
		position.x = -position.x;
		t.localPosition = position;
		Vector3 euler = t.localEulerAngles;
		euler.z = -euler.z;
		t.localEulerAngles = euler;
	}

	public static void SetLocalZ(this Transform t, float z)
	{
		Vector3 position = t.localPosition;
		position.z = z;
		t.localPosition = position;
	}

	public static void SetEulerZ(this Transform t, float z)
	{
		Vector3 euler = t.eulerAngles;
		euler.z = z;
		t.eulerAngles = euler;
	}

	// Within a tenth of a unit of position.
	public static bool IsCloseToPosition(this Transform t, Vector3 position)
	{
		return (t.position - position).sqrMagnitude < 0.01f;
	}

	public static T AddComponentIfNull<T>(this GameObject go) where T : Component
	{
		T component = go.GetComponent<T>();
		if (component == null)
			component = go.AddComponent<T>();
		return component;
	}

	// Mirrors the hinge across the y axis: anchors' x and the angle limits change sign.
	public static void Flip(this HingeJoint2D hinge)
	{
		hinge.anchor = hinge.anchor.Flip();
		hinge.connectedAnchor = hinge.connectedAnchor.Flip();
		JointAngleLimits2D limits = hinge.limits;
		float min = limits.min;
		limits.min = -limits.max;
		limits.max = -min;
		hinge.limits = limits;
	}

	// Moves the connected anchor onto the anchor's place, so the hinge holds the bodies as they are.
	public static void JoinAnchors(this HingeJoint2D hinge)
	{
		Vector3 world = hinge.transform.TransformPoint(hinge.anchor);
		hinge.connectedAnchor = hinge.connectedBody != null ? hinge.connectedBody.transform.InverseTransformPoint(world) : world;
	}

	// Replaces the hinge with a fresh one with the same settings (so its rest angle is taken anew).
	public static HingeJoint2D Reset(this HingeJoint2D hinge)
	{
		HingeJoint2D fresh = hinge.gameObject.AddComponent<HingeJoint2D>();
		fresh.connectedBody = hinge.connectedBody;
		fresh.anchor = hinge.anchor;
		fresh.connectedAnchor = hinge.connectedAnchor;
		fresh.enableCollision = hinge.enableCollision;
		fresh.useLimits = hinge.useLimits;
		fresh.limits = hinge.limits;
		fresh.useMotor = hinge.useMotor;
		fresh.motor = hinge.motor;
		fresh.enabled = hinge.enabled;
		Object.Destroy(hinge);
		return fresh;
	}

	public static void SetLimits(this HingeJoint2D hinge, float min, float max, bool useLimits)
	{
		JointAngleLimits2D limits = hinge.limits;
		limits.min = min;
		limits.max = max;
		hinge.limits = limits;
		hinge.useLimits = useLimits;
	}

	// Spins the body toward the target angle (degrees): a torque of force per degree still to turn,
	// applied over one physics step.
	public static void AddTorqueTowards(this Rigidbody2D body, float targetAngle, float force)
	{
		float delta = (targetAngle - body.transform.eulerAngles.z) % 360f;
		if (delta > 180f)
			delta -= 360f;
		else if (delta < -180f)
			delta += 360f;
		float inertia = body.inertia > 0 ? body.inertia : 1f;
		body.angularVelocity += delta * force / inertia * Time.fixedDeltaTime;
	}

	// Splits the box (given by size and offset) at hitPoint across x (splitX) or y.
	// The box keeps the bigger part; size and offset come back as the cut-off sliver.
	// Refused when either part would be thinner than minSize.
	public static bool Slice(this BoxCollider2D collider, Vector2 hitPoint, ref Vector2 size, ref Vector2 offset, bool splitX, float minSize)
	{
		Vector2 local = collider.transform.InverseTransformPoint(hitPoint);
		float center = splitX ? offset.x : offset.y;
		float half = (splitX ? size.x : size.y) / 2;
		float cut = splitX ? local.x : local.y;
		float low = center - half, high = center + half;
		if (cut - low < minSize || high - cut < minSize)
			return false;

		bool sliverIsLow = cut - low < high - cut;
		float keepLow = sliverIsLow ? cut : low, keepHigh = sliverIsLow ? high : cut;
		float cutLow = sliverIsLow ? low : cut, cutHigh = sliverIsLow ? cut : high;
		Vector2 keepSize = size, keepOffset = offset;
		if (splitX)
		{
			keepSize.x = keepHigh - keepLow;
			keepOffset.x = (keepLow + keepHigh) / 2;
			size.x = cutHigh - cutLow;
			offset.x = (cutLow + cutHigh) / 2;
		}
		else
		{
			keepSize.y = keepHigh - keepLow;
			keepOffset.y = (keepLow + keepHigh) / 2;
			size.y = cutHigh - cutLow;
			offset.y = (cutLow + cutHigh) / 2;
		}
		collider.size = keepSize;
		collider.offset = keepOffset;
		return true;
	}
}
