using System;
using System.Collections.Generic;
using UnityEngine;

// A mesh triangle: three vertex indices into MeshData.
[Serializable]
public class Triangle
{
	public int[] vertices;

	// initialize: start with three (zero) indices to be filled in.
	public Triangle(bool initialize)
	{
		if (initialize)
			vertices = new int[3];
	}

	public Triangle(int a, int b, int c)
	{
		vertices = new int[] { a, b, c };
	}

	public int this[int index]
	{
		get { return vertices[index]; }
	}

	// No triangle at all: indices missing or a corner used twice.
	public bool empty
	{
		get
		{
			return vertices == null || vertices.Length < 3
				|| vertices[0] == vertices[1] || vertices[1] == vertices[2] || vertices[0] == vertices[2];
		}
	}

	public bool Contains(Vertex v)
	{
		return Contains(v.index);
	}

	public bool Contains(int vertexIndex)
	{
		return Array.IndexOf(vertices, vertexIndex) >= 0;
	}

	// Which corner (0..2) is v, or -1.
	public int GetIndex(Vertex v)
	{
		return Array.IndexOf(vertices, v.index);
	}

	// The uv at point, mixed from the corners' uvs by the point's barycentric weights.
	public Vector2 GetUV(Vector3 point, MeshData data)
	{
		Vertex a = data[vertices[0]], b = data[vertices[1]], c = data[vertices[2]];
		float area = ColliderEditor.Cross3(a.point, b.point, c.point);
		if (area == 0)
			return a.uv;
		float wa = ColliderEditor.Cross3(b.point, c.point, point) / area;
		float wb = ColliderEditor.Cross3(c.point, a.point, point) / area;
		float wc = 1f - wa - wb;
		return a.uv * wa + b.uv * wb + c.uv * wc;
	}

	// Puts the corners in clockwise order (Unity's front face, as QuadGrid builds them).
	public void Normalize(MeshData data)
	{
		if (ColliderEditor.Cross3(data[vertices[0]].point, data[vertices[1]].point, data[vertices[2]].point) > 0)
		{
			int tmp = vertices[1];
			vertices[1] = vertices[2];
			vertices[2] = tmp;
		}
	}

	// All triangles' indices in one array, as Mesh.triangles takes them.
	public static int[] UniteTriangles(List<Triangle> triangles)
	{
		int[] result = new int[triangles.Count * 3];
		for (int i = 0; i < triangles.Count; i++)
			Array.Copy(triangles[i].vertices, 0, result, i * 3, 3);
		return result;
	}
}
