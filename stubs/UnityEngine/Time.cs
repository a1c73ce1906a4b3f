using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Time
	{
		public static float deltaTime { get { throw new System.NotImplementedException(); } }
		public static float fixedDeltaTime { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public static float unscaledDeltaTime { get { throw new System.NotImplementedException(); } }
		public static float realtimeSinceStartup { get { throw new System.NotImplementedException(); } }
		public static float time { get { throw new System.NotImplementedException(); } }
		public static float timeScale { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
