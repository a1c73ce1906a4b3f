using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

// A SkillBar per skill; a bar's button upgrades its skill.
public class SkillMenu : DUIPanel
{
	public SkillBar skillBar { get; private set; }

	List<SkillBar> bars = new List<SkillBar>();

	public override void Init()
	{
		base.Init();
		BindTramsforms();
		AddListeners();
	}

	private void BindTramsforms()
	{
		skillBar = transform.FindChild("skill_bar").GetComponent<SkillBar>();

		Skill[] skills = Game.skillManager.skills;
		for (int i = 0; i < skills.Length; i++)
		{
			SkillBar bar = CopyRow(skillBar, "skill" + i + "_bar", i);
			bar.Init();
			bar.actionDUIStateButton.onPointerDown += bar.Upgrade;
			bar.SetUp(skills[i]);
			bars.Add(bar);
		}
		skillBar.gameObject.SetActive(false);
	}

	private void AddListeners()
	{
		onShow += UpdateSkills;
	}

	// Levels and prices from the (re)loaded save.
	public void UpdateSkills()
	{
		for (int i = 0; i < bars.Count; i++)
		{
			bars[i].SetUp(bars[i].skill);
		}
	}

	// The bars are made after Local collects the texts it translates: their button labels copy the template's.
	public override void UpdateLang()
	{
		base.UpdateLang();
		Transform template = skillBar.transform.FindChild("actionPanel/action_dUIStateButton");
		for (int i = 0; i < bars.Count; i++)
		{
			bars[i].UpdateLang();
			foreach (Transform state in bars[i].actionDUIStateButton.transform)
				state.GetComponent<Text>().text = template.FindChild(state.name).GetComponent<Text>().text;
		}
	}
}
