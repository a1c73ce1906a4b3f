using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct BoneWeight
	{
		public int boneIndex0 { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public int boneIndex1 { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public int boneIndex2 { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public int boneIndex3 { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public float weight0 { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public float weight1 { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public float weight2 { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
		public float weight3 { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	}
}
