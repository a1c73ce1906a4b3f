using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		public Transform transform { get { throw new System.NotImplementedException(); } }
		public GameObject gameObject { get { throw new System.NotImplementedException(); } }
		public T GetComponent<T>() { throw new System.NotImplementedException(); }
		public T GetComponentInChildren<T>() { throw new System.NotImplementedException(); }
		public T GetComponentInChildren<T>(bool includeInactive) { throw new System.NotImplementedException(); }
		public T[] GetComponentsInChildren<T>() { throw new System.NotImplementedException(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { throw new System.NotImplementedException(); }
		public void GetComponentsInChildren<T>(List<T> results) { throw new System.NotImplementedException(); }
		public T GetComponentInParent<T>() { throw new System.NotImplementedException(); }
		public T[] GetComponents<T>() { throw new System.NotImplementedException(); }
	}
}
