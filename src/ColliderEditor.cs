using System.Collections.Generic;
using UnityEngine;

// Plane geometry on collider outlines and points (x and y; z is ignored where a 2D answer is asked).
public static class ColliderEditor
{
	// Even-odd rule: a ray from the point crosses the outline an odd number of times.
	public static bool IsInside(Vector2 point, Vector2[] polygon)
	{
		return IsInside(point, (IList<Vector2>)polygon);
	}

	public static bool IsInside(Vector2 point, List<Vector2> polygon)
	{
		return IsInside(point, (IList<Vector2>)polygon);
	}

	public static bool IsInside(Vector3 point, List<Vector3> polygon)
	{
		return IsInside(point, XY(polygon));
	}

	static bool IsInside(Vector2 p, IList<Vector2> polygon)
	{
		bool inside = false;
		for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
		{
			Vector2 a = polygon[i];
			Vector2 b = polygon[j];
			if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x)
				inside = !inside;
		}
		return inside;
	}

	// Inside or on the border of triangle abc.
	public static bool IsInsideTriangle(Vector3 point, Vector3 a, Vector3 b, Vector3 c)
	{
		float d1 = Cross3(a, b, point);
		float d2 = Cross3(b, c, point);
		float d3 = Cross3(c, a, point);
		bool hasNegative = d1 < 0 || d2 < 0 || d3 < 0;
		bool hasPositive = d1 > 0 || d2 > 0 || d3 > 0;
		return !(hasNegative && hasPositive);
	}

	// Area of the polygon (shoelace formula), whatever its winding.
	public static float PolygonSquare(Vector2[] polygon)
	{
		return System.Math.Abs(SignedArea(polygon));
	}

	public static float PolygonSquare(List<Vector2> polygon)
	{
		return System.Math.Abs(SignedArea(polygon));
	}

	public static float PolygonSquare(Vector3[] polygon)
	{
		return System.Math.Abs(SignedArea(XY(polygon)));
	}

	public static float PolygonSquare(List<Vector3> polygon)
	{
		return System.Math.Abs(SignedArea(XY(polygon)));
	}

	// Positive when the points go counter-clockwise.
	internal static float SignedArea(IList<Vector2> polygon)
	{
		float sum = 0;
		for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
			sum += polygon[j].x * polygon[i].y - polygon[i].x * polygon[j].y;
		return sum / 2;
	}

	// Centre of mass of the polygon's area (the mean of the points when it has no area).
	public static Vector2 GetCentroid(Vector2[] polygon)
	{
		return Centroid(polygon);
	}

	public static Vector2 GetCentroid(List<Vector2> polygon)
	{
		return Centroid(polygon);
	}

	public static Vector3 GetCentroid(List<Vector3> polygon)
	{
		return Centroid(XY(polygon));
	}

	static Vector2 Centroid(IList<Vector2> polygon)
	{
		float area = SignedArea(polygon);
		float cx = 0, cy = 0;
		if (System.Math.Abs(area) < 1e-6f)
		{
			for (int i = 0; i < polygon.Count; i++)
			{
				cx += polygon[i].x;
				cy += polygon[i].y;
			}
			return polygon.Count > 0 ? new Vector2(cx / polygon.Count, cy / polygon.Count) : Vector2.zero;
		}
		for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
		{
			float cross = polygon[j].x * polygon[i].y - polygon[i].x * polygon[j].y;
			cx += (polygon[j].x + polygon[i].x) * cross;
			cy += (polygon[j].y + polygon[i].y) * cross;
		}
		return new Vector2(cx / (6 * area), cy / (6 * area));
	}

	// A random vector in the square of side size around zero.
	public static Vector2 RandomVector2(float size)
	{
		return new Vector2(Random.Range(-size / 2, size / 2), Random.Range(-size / 2, size / 2));
	}

	// Squared length in the plane (z left out).
	public static float SqrMagnitude2(Vector3 v)
	{
		return v.x * v.x + v.y * v.y;
	}

	// z of (b - a) x (c - a): positive when c lies left of the line from a to b.
	public static float Cross3(Vector3 a, Vector3 b, Vector3 c)
	{
		return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
	}

	public static Vector3 Middle(Vector3 a, Vector3 b)
	{
		return (a + b) / 2;
	}

	// The vector turned a quarter counter-clockwise in the plane.
	public static Vector3 Perpendicular(Vector3 v)
	{
		return new Vector3(-v.y, v.x, v.z);
	}

	// Where segment a1-a2 crosses segment b1-b2, or zero when they don't cross.
	public static Vector2 FindSegmentIntersection(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2)
	{
		float t;
		if (!Intersect(a1, a2, b1, b2, out t))
			return Vector2.zero;
		return Vector2.Lerp(a1, a2, t);
	}

	// Whether segments a1-a2 and b1-b2 cross; t is where along a1-a2 (0..1).
	// Each segment holds its start but not its end, so a path or outline crossing
	// exactly at a shared corner counts once, and neighbours never cross each other.
	internal static bool Intersect(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, out float t)
	{
		float rx = a2.x - a1.x, ry = a2.y - a1.y;
		float sx = b2.x - b1.x, sy = b2.y - b1.y;
		float denom = rx * sy - ry * sx;
		t = 0;
		if (denom == 0)
			return false;
		float qx = b1.x - a1.x, qy = b1.y - a1.y;
		t = (qx * sy - qy * sx) / denom;
		float u = (qx * ry - qy * rx) / denom;
		return t >= 0 && t < 1 && u >= 0 && u < 1;
	}

	// count points on the circle of the given diameter, starting at startAngle (degrees).
	// closed: spread around the whole ring (the last joins the first); open: the last point
	// comes back onto the first, as a line drawn round the circle.
	public static Vector2[] DrawCircle(Vector2 center, float diameter, int count, float startAngle, bool closed)
	{
		Vector2[] points = new Vector2[count];
		float step = 360f / (closed || count < 2 ? count : count - 1);
		for (int i = 0; i < count; i++)
		{
			double angle = (startAngle + step * i) * System.Math.PI / 180;
			points[i] = center + new Vector2((float)System.Math.Cos(angle), (float)System.Math.Sin(angle)) * (diameter / 2);
		}
		return points;
	}

	static Vector2[] XY(IList<Vector3> points)
	{
		Vector2[] result = new Vector2[points.Count];
		for (int i = 0; i < result.Length; i++)
			result[i] = points[i];
		return result;
	}
}
