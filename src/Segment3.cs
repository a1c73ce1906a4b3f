using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class Segment3
{
	public Vector3 a;
	public Vector3 b;
	public int index_a;
	public int index_b;
	public Segment3(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
	public Segment3(Vector3 a, Vector3 b, int index_a, int index_b) { throw new System.NotImplementedException(); }
	public bool GetIntersection(Segment3 other, out Vector3 intersection) { throw new System.NotImplementedException(); }
	public bool GetIntersection(Vector3 a, Vector3 b, out Vector3 intersection) { throw new System.NotImplementedException(); }
	public Vector3 GetClosestPoint(Vector3 point) { throw new System.NotImplementedException(); }
	public void ToSelf(Transform parent) { throw new System.NotImplementedException(); }
	public static void ToSelf(List<Segment3> segments, Transform parent) { throw new System.NotImplementedException(); }
}
