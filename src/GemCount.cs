using UnityEngine;
using UnityEngine.UI;
using DUI;

// The gem total.
public class GemCount : DUIPanel
{
	public Text countText { get; private set; }

	int shownGems;

	public override void Init()
	{
		base.Init();
		countText = transform.FindChild("count_text").GetComponent<Text>();
		SetGemCount();
	}

	// Shows the total; gems given from a place on screen (source) fly from there.
	public void SetGemCount(RectTransform source = null)
	{
		shownGems = Game.playerStats.gems;
		countText.text = shownGems.ToString("N0", UIManager.SPACE_FORMAT_INFO);
		if (source != null && Game.UI.gemParticles != null)
			Game.UI.gemParticles.Emit(source);
	}

	// Some changes of the total don't call SetGemCount (objective rewards): follow them too.
	protected override void Update()
	{
		base.Update();
		if (countText != null && Game.playerStats != null && Game.playerStats.gems != shownGems)
			SetGemCount();
	}
}
