using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public static class ColliderEditor
{
	public static bool IsInside(Vector2 point, Vector2[] polygon) { throw new System.NotImplementedException(); }
	public static bool IsInside(Vector2 point, List<Vector2> polygon) { throw new System.NotImplementedException(); }
	public static bool IsInside(Vector3 point, List<Vector3> polygon) { throw new System.NotImplementedException(); }
	public static bool IsInsideTriangle(Vector3 point, Vector3 a, Vector3 b, Vector3 c) { throw new System.NotImplementedException(); }
	public static float PolygonSquare(Vector2[] polygon) { throw new System.NotImplementedException(); }
	public static float PolygonSquare(List<Vector2> polygon) { throw new System.NotImplementedException(); }
	public static float PolygonSquare(Vector3[] polygon) { throw new System.NotImplementedException(); }
	public static float PolygonSquare(List<Vector3> polygon) { throw new System.NotImplementedException(); }
	public static Vector2 GetCentroid(Vector2[] polygon) { throw new System.NotImplementedException(); }
	public static Vector2 GetCentroid(List<Vector2> polygon) { throw new System.NotImplementedException(); }
	public static Vector3 GetCentroid(List<Vector3> polygon) { throw new System.NotImplementedException(); }
	public static Vector2 RandomVector2(float size) { throw new System.NotImplementedException(); }
	public static float SqrMagnitude2(Vector3 v) { throw new System.NotImplementedException(); }
	public static float Cross3(Vector3 a, Vector3 b, Vector3 c) { throw new System.NotImplementedException(); }
	public static Vector3 Middle(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
	public static Vector3 Perpendicular(Vector3 v) { throw new System.NotImplementedException(); }
	public static Vector2 FindSegmentIntersection(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2) { throw new System.NotImplementedException(); }
	public static Vector2[] DrawCircle(Vector2 center, float diameter, int count, float startAngle, bool closed) { throw new System.NotImplementedException(); }
}
