using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class HomeMenu : DUIPanel
{
	public Image reminderImage { get { throw new System.NotImplementedException(); } }
}
