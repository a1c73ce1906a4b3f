using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class PlayScreen : DUIPanel
{
	public DUIProgressBar comboDUIProgressBar { get { throw new System.NotImplementedException(); } }
	public Text gemText { get { throw new System.NotImplementedException(); } }
	public DUIComponent pauseDUIComponent { get { throw new System.NotImplementedException(); } }
	public void PressPause() { throw new System.NotImplementedException(); }
}
