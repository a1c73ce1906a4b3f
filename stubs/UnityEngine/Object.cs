using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public static T Instantiate<T>(T original) where T : Object { throw new System.NotImplementedException(); }
		public static void Destroy(Object obj) { throw new System.NotImplementedException(); }
		public static void DestroyImmediate(Object obj) { throw new System.NotImplementedException(); }
		public static T FindObjectOfType<T>() where T : Object { throw new System.NotImplementedException(); }
		public static T[] FindObjectsOfType<T>() where T : Object { throw new System.NotImplementedException(); }
		public static implicit operator bool(Object exists) { throw new System.NotImplementedException(); }
		public static bool operator ==(Object x, Object y) { throw new System.NotImplementedException(); }
		public static bool operator !=(Object x, Object y) { throw new System.NotImplementedException(); }
		public override bool Equals(object other) { throw new System.NotImplementedException(); }
		public override int GetHashCode() { throw new System.NotImplementedException(); }
	}
}
