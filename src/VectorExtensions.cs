using UnityEngine;

// Helpers on vectors and point arrays: mirror, move the origin, change space, perpendicular.
public static class VectorExtensions
{
	// Mirror across the y axis (x becomes -x).
	public static Vector2 Flip(this Vector2 v)
	{
		return new Vector2(-v.x, v.y);
	}

	public static Vector3 Flip(this Vector3 v)
	{
		return new Vector3(-v.x, v.y, v.z);
	}

	public static Vector2[] Flip(this Vector2[] points)
	{
		Vector2[] result = new Vector2[points.Length];
		for (int i = 0; i < points.Length; i++)
			result[i] = points[i].Flip();
		return result;
	}

	public static Vector3[] Flip(this Vector3[] points)
	{
		Vector3[] result = new Vector3[points.Length];
		for (int i = 0; i < points.Length; i++)
			result[i] = points[i].Flip();
		return result;
	}

	// The points seen from a new origin at offset (each point minus offset), as SetPivot needs.
	public static Vector2[] Shift(this Vector2[] points, Vector2 offset)
	{
		Vector2[] result = new Vector2[points.Length];
		for (int i = 0; i < points.Length; i++)
			result[i] = points[i] - offset;
		return result;
	}

	public static Vector3[] Shift(this Vector3[] points, Vector3 offset)
	{
		Vector3[] result = new Vector3[points.Length];
		for (int i = 0; i < points.Length; i++)
			result[i] = points[i] - offset;
		return result;
	}

	// Points local to parent taken to world space, or world points taken into parent's space.
	public static Vector2[] Convert(this Vector2[] points, Space to, Transform parent)
	{
		Vector2[] result = new Vector2[points.Length];
		for (int i = 0; i < points.Length; i++)
			result[i] = to == Space.World ? parent.TransformPoint(points[i]) : parent.InverseTransformPoint(points[i]);
		return result;
	}

	// The vector turned a quarter counter-clockwise.
	public static Vector2 Perpendicular(this Vector2 v)
	{
		return new Vector2(-v.y, v.x);
	}
}
