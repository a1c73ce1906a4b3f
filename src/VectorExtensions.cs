using System.Collections.Generic;
using UnityEngine;

public static class VectorExtensions
{
	public static Vector2 Flip(this Vector2 v) { throw new System.NotImplementedException(); }
	public static Vector3 Flip(this Vector3 v) { throw new System.NotImplementedException(); }
	public static Vector2[] Flip(this Vector2[] points) { throw new System.NotImplementedException(); }
	public static Vector3[] Flip(this Vector3[] points) { throw new System.NotImplementedException(); }
	public static Vector2[] Shift(this Vector2[] points, Vector2 offset) { throw new System.NotImplementedException(); }
	public static Vector3[] Shift(this Vector3[] points, Vector3 offset) { throw new System.NotImplementedException(); }
	public static Vector2[] Convert(this Vector2[] points, Space to, Transform parent) { throw new System.NotImplementedException(); }
	public static Vector2 Perpendicular(this Vector2 v) { throw new System.NotImplementedException(); }
}
