using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class Helmet : Item
{
	public PlayerBone[] bones;
	public void Connect(PlayerBone bone) { throw new System.NotImplementedException(); }
}
