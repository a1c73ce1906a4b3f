using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Input
	{
		public static Vector3 mousePosition { get { throw new System.NotImplementedException(); } }
		public static Gyroscope gyro { get { throw new System.NotImplementedException(); } }
		public static float GetAxis(string axisName) { throw new System.NotImplementedException(); }
		public static bool GetKeyDown(KeyCode key) { throw new System.NotImplementedException(); }
		public static bool GetMouseButtonDown(int button) { throw new System.NotImplementedException(); }
		public static bool GetMouseButtonUp(int button) { throw new System.NotImplementedException(); }
		public static string[] GetJoystickNames() { throw new System.NotImplementedException(); }
	}
}
