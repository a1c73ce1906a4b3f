using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class DynamicBoneWeight
{
	public int[] bone;
	public float[] weight;
	public BoneWeight boneWeightNormalized { get { throw new System.NotImplementedException(); } }
}
