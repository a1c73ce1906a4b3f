using System;

// A skill's saved state (in PlayerStats.skills): which orb it improves and its level (1 to Skill.MAX_LEVEL).
[Serializable]
public class PlayerSkill
{
	public Orb.OrbType type;
	public int level = 1;
}
