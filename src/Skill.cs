using System;
using UnityEngine;

// A skill set up in the scene (SkillManager.skills); its level lives in the save (playerSkillData).
[Serializable]
public class Skill
{
	public const int MAX_LEVEL = 6;

	public string name;
	public Sprite icon;
	public Orb.OrbType type;
	public int basePrice = 1000;

	[NonSerialized]
	PlayerSkill data;

	public PlayerSkill playerSkillData { get { return data; } }

	// The next level costs basePrice times the current level.
	public int upgradePrice { get { return basePrice * data.level; } }

	public bool totallyUpgraded { get { return data.level >= MAX_LEVEL; } }

	public void Bind(PlayerSkill playerSkill)
	{
		data = playerSkill;
	}

	public void Upgrade()
	{
		int price = upgradePrice;
		if (totallyUpgraded || !Game.Player.CanAfford(price))
			return;

		Game.Player.Pay(price);
		data.level++;
		Game.playerStats.totalSkillsIncreased++;
		Game.SaveProgress();
		Game.CheckEvents();
	}
}
