using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class Skill
{
	public string name;
	public Sprite icon;
	public int upgradePrice { get { throw new System.NotImplementedException(); } }
	public bool totallyUpgraded { get { throw new System.NotImplementedException(); } }
	public PlayerSkill playerSkillData { get { throw new System.NotImplementedException(); } }
	public void Upgrade() { throw new System.NotImplementedException(); }
}
