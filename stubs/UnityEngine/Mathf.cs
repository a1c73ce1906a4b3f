using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = 0.017453292f;
		public const float Rad2Deg = 57.29578f;
		public static float Abs(float f) { throw new System.NotImplementedException(); }
		public static int Abs(int value) { throw new System.NotImplementedException(); }
		public static float Clamp(float value, float min, float max) { throw new System.NotImplementedException(); }
		public static int Clamp(int value, int min, int max) { throw new System.NotImplementedException(); }
		public static float Lerp(float a, float b, float t) { throw new System.NotImplementedException(); }
		public static float MoveTowards(float current, float target, float maxDelta) { throw new System.NotImplementedException(); }
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) { throw new System.NotImplementedException(); }
		public static float Pow(float f, float p) { throw new System.NotImplementedException(); }
		public static int RoundToInt(float f) { throw new System.NotImplementedException(); }
		public static float Sin(float f) { throw new System.NotImplementedException(); }
		public static float Atan2(float y, float x) { throw new System.NotImplementedException(); }
	}
}
