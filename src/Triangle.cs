using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class Triangle
{
	public int[] vertices;
	public Triangle(bool initialize) { throw new System.NotImplementedException(); }
	public Triangle(int a, int b, int c) { throw new System.NotImplementedException(); }
	public int this[int index] { get { throw new System.NotImplementedException(); } }
	public bool empty { get { throw new System.NotImplementedException(); } }
	public bool Contains(Vertex v) { throw new System.NotImplementedException(); }
	public bool Contains(int vertexIndex) { throw new System.NotImplementedException(); }
	public int GetIndex(Vertex v) { throw new System.NotImplementedException(); }
	public Vector2 GetUV(Vector3 point, MeshData data) { throw new System.NotImplementedException(); }
	public void Normalize(MeshData data) { throw new System.NotImplementedException(); }
	public static int[] UniteTriangles(List<Triangle> triangles) { throw new System.NotImplementedException(); }
}
