using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class PlayerSkill
{
	public Orb.OrbType type;
	public int level;
}
