using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class DecalManager : MonoBehaviour
{
	public static DecalManager main;
	public static int decalsPlaced;
	public static int maxdDecals;
	public DecalManager.MaterialPool.Instance GetDecalMaterial(int index) { throw new System.NotImplementedException(); }
	public void Init() { throw new System.NotImplementedException(); }
	public void ClearDecals() { throw new System.NotImplementedException(); }
	public class MaterialPool
	{
		public class Instance
		{
			public Material mat;
			public Texture2D texture;
		}
	}
}
