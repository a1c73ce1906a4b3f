using System.Collections.Generic;
using UnityEngine;

// A side of a Polygon2 (or a piece of a slice path): from a to b, with the indices of its two points.
public class Segment2
{
	public Vector2 a;
	public Vector2 b;
	public int index_a;
	public int index_b;

	public Segment2(Vector2 a, Vector2 b, int index_a, int index_b)
	{
		this.a = a;
		this.b = b;
		this.index_a = index_a;
		this.index_b = index_b;
	}

	public bool GetIntersection(Segment2 other, out Vector2 intersection)
	{
		return GetIntersection(other.a, other.b, out intersection);
	}

	// Where this segment crosses segment a-b (see ColliderEditor.Intersect for the ends).
	public bool GetIntersection(Vector2 a, Vector2 b, out Vector2 intersection)
	{
		float t;
		bool crosses = ColliderEditor.Intersect(this.a, this.b, a, b, out t);
		intersection = crosses ? Vector2.Lerp(this.a, this.b, t) : Vector2.zero;
		return crosses;
	}

	// The point of the segment nearest to point.
	public Vector2 GetClosestPoint(Vector2 point)
	{
		return Segment3.ClosestPoint(a, b, point);
	}

	// Takes the segment from world space into parent's space.
	public void ToSelf(Transform parent)
	{
		a = parent.InverseTransformPoint(a);
		b = parent.InverseTransformPoint(b);
	}

	public static void ToSelf(ref List<Segment2> segments, Transform parent)
	{
		for (int i = 0; i < segments.Count; i++)
			segments[i].ToSelf(parent);
	}
}
