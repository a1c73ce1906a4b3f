using System;
using System.Collections.Generic;
using UnityEngine;

// A prepared cut of a skinned mesh at one bone: the pieces (skin part and wound snippet) that
// replace the whole mesh when that bone is torn off. DynamicSkinnedMesh hides them again on reset.
[Serializable]
public class SliceInstance
{
	public GameObject bone;
	public List<SliceInstance.Piece> pieces = new List<SliceInstance.Piece>();

	// When bone is this cut's bone: shows the pieces and answers true.
	public bool Slice(GameObject bone)
	{
		if (this.bone == null || this.bone != bone)
			return false;
		for (int i = 0; i < pieces.Count; i++)
		{
			pieces[i].skin.gameObject.SetActive(true);
			pieces[i].snippet.gameObject.SetActive(true);
		}
		return true;
	}

	[Serializable]
	public class Piece
	{
		public DynamicSkinnedMesh skin;
		public DynamicObject snippet;
	}
}
