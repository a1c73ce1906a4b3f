using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class Segment2
{
	public Vector2 a;
	public Vector2 b;
	public int index_a;
	public int index_b;
	public Segment2(Vector2 a, Vector2 b, int index_a, int index_b) { throw new System.NotImplementedException(); }
	public bool GetIntersection(Segment2 other, out Vector2 intersection) { throw new System.NotImplementedException(); }
	public bool GetIntersection(Vector2 a, Vector2 b, out Vector2 intersection) { throw new System.NotImplementedException(); }
	public Vector2 GetClosestPoint(Vector2 point) { throw new System.NotImplementedException(); }
	public void ToSelf(Transform parent) { throw new System.NotImplementedException(); }
	public static void ToSelf(ref List<Segment2> segments, Transform parent) { throw new System.NotImplementedException(); }
}
