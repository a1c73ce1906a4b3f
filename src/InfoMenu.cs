using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class InfoMenu : DUIPanel
{
	public CompleteObjectivesMenu completeObjectivesMenu { get { throw new System.NotImplementedException(); } }
}
