using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class Edge
{
	public Vertex a;
	public Vertex b;
	public Triangle triangle0;
	public Triangle triangle1;
	public Edge(Vertex a, Vertex b, Triangle triangle0) { throw new System.NotImplementedException(); }
	public bool complete { get { throw new System.NotImplementedException(); } }
	public bool GetIntersection(Vector3 a, Vector3 b, out Vector3 intersection) { throw new System.NotImplementedException(); }
}
