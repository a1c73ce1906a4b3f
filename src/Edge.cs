using System;
using UnityEngine;

// A triangle side in MeshData: two vertices, the triangle it came from and the one across it.
[Serializable]
public class Edge
{
	public Vertex a;
	public Vertex b;
	public Triangle triangle0;
	public Triangle triangle1;

	public Edge(Vertex a, Vertex b, Triangle triangle0)
	{
		this.a = a;
		this.b = b;
		this.triangle0 = triangle0;
	}

	// Where this side crosses segment a-b in the x-y plane (z taken from this side).
	public bool GetIntersection(Vector3 a, Vector3 b, out Vector3 intersection)
	{
		float t;
		bool crosses = ColliderEditor.Intersect(this.a.point, this.b.point, a, b, out t);
		intersection = crosses ? Vector3.Lerp(this.a.point, this.b.point, t) : Vector3.zero;
		return crosses;
	}
}
