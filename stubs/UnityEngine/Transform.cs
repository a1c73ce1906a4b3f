using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		public Vector3 position { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Vector3 localPosition { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Quaternion rotation { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Quaternion localRotation { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Vector3 eulerAngles { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Vector3 localEulerAngles { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Vector3 localScale { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public Transform parent { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public int childCount { get { throw new System.NotImplementedException(); } }
		public Matrix4x4 worldToLocalMatrix { get { throw new System.NotImplementedException(); } }
		public Matrix4x4 localToWorldMatrix { get { throw new System.NotImplementedException(); } }
		public Transform GetChild(int index) { throw new System.NotImplementedException(); }
		public Transform FindChild(string name) { throw new System.NotImplementedException(); }
		public void SetParent(Transform parent) { throw new System.NotImplementedException(); }
		public void SetAsLastSibling() { throw new System.NotImplementedException(); }
		public Vector3 TransformPoint(Vector3 position) { throw new System.NotImplementedException(); }
		public Vector3 InverseTransformPoint(Vector3 position) { throw new System.NotImplementedException(); }
		public Vector3 TransformDirection(Vector3 direction) { throw new System.NotImplementedException(); }
		public Vector3 InverseTransformDirection(Vector3 direction) { throw new System.NotImplementedException(); }
		public IEnumerator GetEnumerator() { throw new System.NotImplementedException(); }
	}
}
