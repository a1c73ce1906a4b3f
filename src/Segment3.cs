using System.Collections.Generic;
using UnityEngine;

// A side of a Polygon3 (mesh outline) from a to b; crossings are found in the x-y plane.
public class Segment3
{
	public Vector3 a;
	public Vector3 b;
	public int index_a;
	public int index_b;

	public Segment3(Vector3 a, Vector3 b) : this(a, b, 0, 1)
	{
	}

	public Segment3(Vector3 a, Vector3 b, int index_a, int index_b)
	{
		this.a = a;
		this.b = b;
		this.index_a = index_a;
		this.index_b = index_b;
	}

	public bool GetIntersection(Segment3 other, out Vector3 intersection)
	{
		return GetIntersection(other.a, other.b, out intersection);
	}

	// Where this segment crosses segment a-b seen from the front; z is taken from this segment.
	public bool GetIntersection(Vector3 a, Vector3 b, out Vector3 intersection)
	{
		float t;
		bool crosses = ColliderEditor.Intersect(this.a, this.b, a, b, out t);
		intersection = crosses ? Vector3.Lerp(this.a, this.b, t) : Vector3.zero;
		return crosses;
	}

	// The point of the segment nearest to point.
	public Vector3 GetClosestPoint(Vector3 point)
	{
		return ClosestPoint(a, b, point);
	}

	// The point of segment a-b nearest to point (Segment2's too, in the z = 0 plane).
	internal static Vector3 ClosestPoint(Vector3 a, Vector3 b, Vector3 point)
	{
		Vector3 ab = b - a;
		float length = ab.sqrMagnitude;
		if (length == 0)
			return a;
		float t = ((point.x - a.x) * ab.x + (point.y - a.y) * ab.y + (point.z - a.z) * ab.z) / length;
		t = Mathf.Clamp(t, 0f, 1f);
		return Vector3.Lerp(a, b, t);
	}

	// Takes the segment from world space into parent's space.
	public void ToSelf(Transform parent)
	{
		a = parent.InverseTransformPoint(a);
		b = parent.InverseTransformPoint(b);
	}

	public static void ToSelf(List<Segment3> segments, Transform parent)
	{
		for (int i = 0; i < segments.Count; i++)
			segments[i].ToSelf(parent);
	}
}
