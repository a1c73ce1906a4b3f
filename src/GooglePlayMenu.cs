using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class GooglePlayMenu : DUIPanel
{
	public void OnloggedIn() { throw new System.NotImplementedException(); }
}
