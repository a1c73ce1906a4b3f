using System;
using UnityEngine;

// Up to four bones (index, or -1 for none) and their weights, as MeshData computes them.
[Serializable]
public class DynamicBoneWeight
{
	public int[] bone = { 0, -1, -1, -1 };
	public float[] weight = { 1f, 0f, 0f, 0f };

	// The weights of the bones in use scaled to add up to 1, as a mesh's BoneWeight.
	public BoneWeight boneWeightNormalized
	{
		get
		{
			float[] w = new float[4];
			float sum = 0;
			for (int i = 0; i < 4; i++)
			{
				w[i] = bone[i] >= 0 ? weight[i] : 0f;
				sum += w[i];
			}
			if (sum <= 0)
			{
				w[0] = 1f;
				sum = 1f;
			}
			BoneWeight result = new BoneWeight();
			result.boneIndex0 = Math.Max(bone[0], 0);
			result.boneIndex1 = Math.Max(bone[1], 0);
			result.boneIndex2 = Math.Max(bone[2], 0);
			result.boneIndex3 = Math.Max(bone[3], 0);
			result.weight0 = w[0] / sum;
			result.weight1 = w[1] / sum;
			result.weight2 = w[2] / sum;
			result.weight3 = w[3] / sum;
			return result;
		}
	}
}
