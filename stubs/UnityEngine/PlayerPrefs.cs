using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		public static bool HasKey(string key) { throw new System.NotImplementedException(); }
		public static void SetInt(string key, int value) { throw new System.NotImplementedException(); }
		public static void SetString(string key, string value) { throw new System.NotImplementedException(); }
		public static string GetString(string key) { throw new System.NotImplementedException(); }
	}
}
