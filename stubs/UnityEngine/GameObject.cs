using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		public GameObject(string name) { throw new System.NotImplementedException(); }
		public Transform transform { get { throw new System.NotImplementedException(); } }
		public GameObject gameObject { get { throw new System.NotImplementedException(); } }
		public int layer { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public T GetComponent<T>() { throw new System.NotImplementedException(); }
		public T AddComponent<T>() where T : Component { throw new System.NotImplementedException(); }
		public void SetActive(bool value) { throw new System.NotImplementedException(); }
		public static GameObject Find(string name) { throw new System.NotImplementedException(); }
		public static GameObject CreatePrimitive(PrimitiveType type) { throw new System.NotImplementedException(); }
	}
}
