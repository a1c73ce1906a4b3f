using System;
using UnityEngine;

// Hands out decal materials (each with its own decal texture to paint on) from pools,
// counts the decals placed against a limit, and wipes them all for a new run.
public class DecalManager : MonoBehaviour
{
	public static DecalManager main;
	public static int decalsPlaced;
	public static int maxdDecals;

	public int maxDecals = 100;
	public MaterialPool[] pools = new MaterialPool[0];

	public void Init()
	{
		main = this;
		maxdDecals = maxDecals;
		decalsPlaced = 0;
		for (int i = 0; i < pools.Length; i++)
			pools[i].Init();
	}

	// The next material of pool index (DynamicMesh.decalIndex).
	public DecalManager.MaterialPool.Instance GetDecalMaterial(int index)
	{
		return pools[index].Pick();
	}

	// Blank decal textures everywhere, and the count starts again.
	public void ClearDecals()
	{
		decalsPlaced = 0;
		for (int i = 0; i < pools.Length; i++)
			pools[i].Clear();
	}

	// Copies of one decal material, each painting on its own blank texture.
	[Serializable]
	public class MaterialPool
	{
		public Material material;
		public int size = 4;
		public int textureSize = 64;

		Instance[] instances;
		int next;

		public void Init()
		{
			instances = new Instance[size];
			for (int i = 0; i < size; i++)
			{
				Instance instance = new Instance();
				instance.texture = new Texture2D(textureSize, textureSize, TextureFormat.RGBA32, false);
				instance.mat = UnityEngine.Object.Instantiate(material);
				instance.mat.SetTexture("_DecalTex", instance.texture);
				instances[i] = instance;
			}
			Clear();
		}

		public Instance Pick()
		{
			Instance picked = instances[next];
			next = (next + 1) % instances.Length;
			return picked;
		}

		public void Clear()
		{
			Color32[] blank = new Color32[textureSize * textureSize];
			for (int i = 0; i < instances.Length; i++)
			{
				instances[i].texture.SetPixels32(blank);
				instances[i].texture.Apply();
			}
		}

		public class Instance
		{
			public Material mat;
			public Texture2D texture;
		}
	}
}
