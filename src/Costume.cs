using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class Costume : Item
{
	public PlayerBone[] bones;
	public PlayerBone headBone;
	public PlayerBone jetpackBone;
	public void Freeze() { throw new System.NotImplementedException(); }
	public void UnFreeze() { throw new System.NotImplementedException(); }
	public void ForceMuscles() { throw new System.NotImplementedException(); }
	public void RelaxMuscles() { throw new System.NotImplementedException(); }
}
