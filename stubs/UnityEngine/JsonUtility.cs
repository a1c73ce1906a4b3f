using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static string ToJson(object obj, bool prettyPrint) { throw new System.NotImplementedException(); }
		public static T FromJson<T>(string json) { throw new System.NotImplementedException(); }
	}
}
