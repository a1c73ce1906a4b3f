using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class Jetpack : Item
{
	public void Connect(PlayerBone bone) { throw new System.NotImplementedException(); }
}
