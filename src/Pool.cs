using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class Pool<T> where T : Component
{
	public Pool(GameObject prefab, int size, Transform parent = null) { throw new System.NotImplementedException(); }
	public T[] objects { get { throw new System.NotImplementedException(); } }
	public Transform[] transforms { get { throw new System.NotImplementedException(); } }
	public T Pick() { throw new System.NotImplementedException(); }
	public T Pick(Transform parent) { throw new System.NotImplementedException(); }
	public T Pick(Vector3 position, Quaternion rotation, Transform parent) { throw new System.NotImplementedException(); }
	public T PickRenderer(Vector3 position) { throw new System.NotImplementedException(); }
	public void ResetRenderers() { throw new System.NotImplementedException(); }
}
