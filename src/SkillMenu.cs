using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class SkillMenu : DUIPanel
{
	public void UpdateSkills() { throw new System.NotImplementedException(); }
}
