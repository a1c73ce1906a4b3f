using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class InAppPurchaseMenu : DUIPanel
{
	public void UpdateProducts() { throw new System.NotImplementedException(); }
}
