using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class Face : MonoBehaviour
{
	public void SetState(Face.FaceState state, float duration, bool force = false) { throw new System.NotImplementedException(); }
	public void SetNeutralState() { throw new System.NotImplementedException(); }
	public enum FaceState
	{
		Happy, VeryHappy, Unpleased, VeryUnpleased, Cough, Dead
	}
}
