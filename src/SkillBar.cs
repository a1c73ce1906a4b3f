/*
 * A shop row for one skill. Init binds the button, icon, name, price and progress bar by child
 * path. SetUp fills them from a Skill. Upgrade upgrades the skill when the player can afford it,
 * refreshes the row and may unlock the all-skills-maxed achievement. Otherwise it shows a dialog
 * offering the in-app purchase menu.
 */
using UnityEngine;
using UnityEngine.UI;
using DUI;
public class SkillBar : DUIPanel
{
    public DUIStateButton actionDUIStateButton { get; private set; }

    public Image skillIconImage { get; private set; }

    public Text nameText { get; private set; }

    public Text priceText { get; private set; }

    public DUIProgressBar skillDUIProgressBar { get; private set; }

    public Skill skill { get; private set; }

    public override void Init()
    {
        base.Init();
        BindTramsforms();
        AddListeners();
    }

    private void BindTramsforms()
    {
        actionDUIStateButton = transform.FindChild("actionPanel/action_dUIStateButton").GetComponent<DUIStateButton>();
        skillIconImage = transform.FindChild("infopanel/skillIcon_image").GetComponent<Image>();
        nameText = transform.FindChild("infopanel/name_text").GetComponent<Text>();
        priceText = transform.FindChild("infopanel/price_text").GetComponent<Text>();
        skillDUIProgressBar = transform.FindChild("infopanel/skill_dUIProgressBar").GetComponent<DUIProgressBar>();
    }

    private void AddListeners()
    {
        skillDUIProgressBar.Init();
        actionDUIStateButton.Init();
        // SetUp later overrides this total with 5.
        skillDUIProgressBar.total = 10;
    }

    public void SetUp(Skill skill)
    {
        this.skill = skill;
        skillIconImage.sprite = skill.icon;
        priceText.text = skill.upgradePrice.ToString("N0", UIManager.SPACE_FORMAT_INFO);
        nameText.text = Local.__(skill.name);
        // Progress shows the skill level minus one out of 5 steps. For example, level 3 fills 2
        // steps.
        skillDUIProgressBar.total = 5;
        skillDUIProgressBar.SetProgressImmediate(skill.playerSkillData.level - 1);
        // The button turns inactive, without animation, once the skill is totally upgraded.
        actionDUIStateButton.SetState(skill.totallyUpgraded ? DUIStateButton.State.INACTIVE : DUIStateButton.State.ACTIVE, false);
    }

    /// <summary>
    /// Re-localizes the name only after SetUp has assigned a skill and the name text is bound.
    /// </summary>
    public override void UpdateLang ()
    {
        if (skill != null && nameText != null)
            nameText.text = Local.__(skill.name);
    }

    /// <summary>
    /// Does nothing when the skill is already totally upgraded.
    /// </summary>
    public void Upgrade()
    {
        if (!skill.totallyUpgraded)
        {
            bool succes = Game.Player.CanAfford(skill.upgradePrice);
            if (succes)
            {
                skill.Upgrade();
                // The loop stops at the first saved skill below MAX_LEVEL, so the count is at most
                // one, and zero means every saved skill is maxed.
                int topSkillsCount = 0;
                for (int i = 0; i < Game.playerStats.skills.Length; i++)
                {
                    if(Game.playerStats.skills[i].level < Skill.MAX_LEVEL)
                    {
                        topSkillsCount++;
                        break;
                    }
                }
                if(topSkillsCount == 0)
                {
                    GooglePlayServices.UnlockAchievement("ACHIEVEMENT_ID_SKILLS_MAXED");
                }
                // Price, progress and button state are read again from the skill after the
                // upgrade.
                priceText.text = skill.upgradePrice.ToString("N0", UIManager.SPACE_FORMAT_INFO);
                skillDUIProgressBar.SetProgressImmediate(skill.playerSkillData.level - 1);
                actionDUIStateButton.SetState(skill.totallyUpgraded ? DUIStateButton.State.INACTIVE : DUIStateButton.State.ACTIVE, false);
            }
            else
            {
                Game.UI.dialog.ShowDialog(Local.__("Not enough gems.\r\nDo you want to see our offers?"), delegate ()
                {
                    Game.UI.inAppPurchaseMenu.Show(true);
                }, null);
            }
        }
    }
}
