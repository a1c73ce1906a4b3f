using UnityEngine;

// Keeps PlayerStats.skills in step with the skills set up in the scene.
public class SkillManager : MonoBehaviour, IGameEventListener
{
	public Skill[] skills = new Skill[0];

	// One saved entry per skill (kept or created at level 1), each bound to its skill.
	public void Init()
	{
		PlayerSkill[] saved = Game.playerStats.skills ?? new PlayerSkill[0];
		PlayerSkill[] entries = new PlayerSkill[skills.Length];
		for (int i = 0; i < skills.Length; i++)
		{
			Orb.OrbType type = skills[i].type;
			PlayerSkill entry = System.Array.Find(saved, s => s != null && s.type == type);
			if (entry == null)
				entry = new PlayerSkill() { type = type, level = 1 };
			entry.level = Mathf.Clamp(entry.level, 1, Skill.MAX_LEVEL);
			entries[i] = entry;
			skills[i].Bind(entry);
		}
		Game.playerStats.skills = entries;
	}

	public void reset()
	{
		for (int i = 0; i < skills.Length; i++)
		{
			if (skills[i].playerSkillData != null)
				skills[i].playerSkillData.level = 1;
		}
	}

	// Skills the player can afford to upgrade now.
	public int GetEventCount()
	{
		int count = 0;
		for (int i = 0; i < skills.Length; i++)
		{
			Skill skill = skills[i];
			if (skill.playerSkillData != null && !skill.totallyUpgraded && Game.Player.CanAfford(skill.upgradePrice))
				count++;
		}
		return count;
	}
}
