using System.Collections.Generic;
using UnityEngine;

// Cuts a simple polygon (its points in order, x-y plane) into triangles by ear clipping.
public class Triangulator2
{
	Vector3[] points;

	public Triangulator2(Vector3[] points)
	{
		this.points = points;
	}

	// Indices into the points, three per triangle, each clockwise like QuadGrid's.
	public int[] Triangulate()
	{
		List<int> result = new List<int>();
		int n = points.Length;
		if (n < 3)
			return result.ToArray();

		List<int> ring = new List<int>(n);
		Vector2[] outline = new Vector2[n];
		for (int i = 0; i < n; i++)
			outline[i] = points[i];
		bool counterClockwise = ColliderEditor.SignedArea(outline) > 0;
		for (int i = 0; i < n; i++)
			ring.Add(counterClockwise ? i : n - 1 - i);

		// ring now goes counter-clockwise: an ear is a left turn with no other point inside.
		int guard = 0;
		int v = 0;
		while (ring.Count > 3 && guard < ring.Count)
		{
			int prev = ring[(v + ring.Count - 1) % ring.Count];
			int cur = ring[v % ring.Count];
			int next = ring[(v + 1) % ring.Count];
			if (IsEar(ring, prev, cur, next))
			{
				result.Add(prev);
				result.Add(next);
				result.Add(cur);
				ring.RemoveAt(v % ring.Count);
				guard = 0;
			}
			else
			{
				v++;
				guard++;
			}
			v %= ring.Count;
			if (guard == ring.Count && DropStraightCorner(ring))
				guard = 0;
		}
		if (ring.Count == 3)
		{
			result.Add(ring[0]);
			result.Add(ring[2]);
			result.Add(ring[1]);
		}
		return result.ToArray();
	}

	// A corner lying on the line of its neighbours adds no triangle: leave it out.
	bool DropStraightCorner(List<int> ring)
	{
		for (int i = 0; i < ring.Count; i++)
		{
			int prev = ring[(i + ring.Count - 1) % ring.Count];
			int next = ring[(i + 1) % ring.Count];
			if (ColliderEditor.Cross3(points[prev], points[ring[i]], points[next]) == 0)
			{
				ring.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	bool IsEar(List<int> ring, int prev, int cur, int next)
	{
		if (ColliderEditor.Cross3(points[prev], points[cur], points[next]) <= 0)
			return false;
		for (int i = 0; i < ring.Count; i++)
		{
			int p = ring[i];
			if (p != prev && p != cur && p != next
				&& ColliderEditor.IsInsideTriangle(points[p], points[prev], points[cur], points[next]))
				return false;
		}
		return true;
	}
}
