using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class GemCount : DUIPanel
{
	public void SetGemCount(RectTransform source = null) { throw new System.NotImplementedException(); }
}
