// Stand-in for Unity's Component: belongs to one GameObject; transform, gameObject and the GetComponent* lookups pass through to it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[ThreadStatic] internal static GameObject constructingFor;   // set by AddComponent so gameObject is known in constructors
		internal GameObject go;

		public Component() { go = constructingFor; }

		public Transform transform { get { return go.transform; } }
		public GameObject gameObject { get { return go; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(List<T> results) { go.GetComponentsInChildren(false, results); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
	}
}
