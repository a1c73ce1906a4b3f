/*
 * When shown, it clears the last prize and shows the token count. A spin is refused with a denied
 * sound if there are no tokens or no prizes. Otherwise it takes one token, counts the play, draws
 * one prize with equal chance and hands it to Player.Reward. GetEventCount reports the unspent
 * tokens as the reminder count.
 */
using UnityEngine;
using UnityEngine.UI;
using DUI;

// Spends the tokens collected in runs: a spin costs a token and gives one of the prizes. Its reminder counts unspent tokens.
public class SlotMachine : DUIPanel, IGameEventListener
{
	public QuestManager.QuestReward[] prizes = new QuestManager.QuestReward[0];

	public Button spinButton { get; private set; }
	public Text tokensText { get; private set; }
	public Text prizeText { get; private set; }

	public override void Init()
	{
		base.Init();
		BindTramsforms();
		AddListeners();
	}

	private void BindTramsforms()
	{
		spinButton = transform.FindChild("spin_button").GetComponent<Button>();
		tokensText = transform.FindChild("tokens_text").GetComponent<Text>();
		prizeText = transform.FindChild("prize_text").GetComponent<Text>();
	}

	private void AddListeners()
	{
		spinButton.onClick.AddListener(Spin);
		onShow += OnShow;
	}

	void OnShow()
	{
		prizeText.text = string.Empty;
		tokensText.text = Game.playerStats.tokens.ToString();
	}

	void Spin()
	{
		// The empty-prizes check also keeps Random.Range(0, 0) from ever running.
		if (Game.playerStats.tokens <= 0 || prizes.Length == 0)
		{
			Game.SoundManager.Play(Game.SoundManager.deniedSound);
			return;
		}

		Game.playerStats.tokens--;
		Game.playerStats.slotMachinePlayed++;
		// The integer Random.Range leaves out its upper bound, so with 3 prizes the index is 0, 1
		// or 2.
		QuestManager.QuestReward prize = prizes[Random.Range(0, prizes.Length)];
		// Only the amount is shown, for Item prizes as well as Gems.
		prizeText.text = prize.amount.ToString("N0", UIManager.SPACE_FORMAT_INFO);
		tokensText.text = Game.playerStats.tokens.ToString();
		Game.Player.Reward(prize);
	}

	public int GetEventCount()
	{
		return Game.playerStats.tokens;
	}
}
