using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class SliceInstance
{
	public List<SliceInstance.Piece> pieces;
	public bool Slice(GameObject bone) { throw new System.NotImplementedException(); }
	public class Piece
	{
		public DynamicSkinnedMesh skin;
		public DynamicObject snippet;
	}
}
