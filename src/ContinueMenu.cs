/*
 * Offers a second chance when a run ends. The player can pay gems at a price that grows fivefold
 * with each second chance used, watch a rewarded ad, skip to end the session, or go home to buy
 * gems when the price is too high. Show works out the cost, which of the buy and buy-gems buttons
 * to display and where to put it, and OnBuyHeartPressed charges that same cost.
 */
using DUI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ContinueMenu : DUIPanel
{
    public Button buyHeartButton { get; private set; }
    public Button watchAddButton { get; private set; }
    public Text priceText { get; private set; }
    public Button skipButton { get; private set; }
    public Button buyGemsButton { get; private set; }
    public override void Init()
    {
        base.Init();
        BindTramsforms();
        AddListeners();

        // Records the buy button's layout position so Show can restore it whenever the ad button
        // is shown again.
        buyHeartPos = buyHeartButton.image.rectTransform.anchoredPosition;
    }

    private void BindTramsforms()
    {
        buyHeartButton = transform.FindChild("buyHeart_button").GetComponent<Button>();
        watchAddButton = transform.FindChild("watchAddButton_button").GetComponent<Button>();
        priceText = buyHeartButton.transform.FindChild("price_text").GetComponent<Text>();
        skipButton = transform.FindChild("skip_button").GetComponent<Button>();
        buyGemsButton = transform.FindChild("buyGems_button").GetComponent<Button>();
    }

    private void AddListeners()
    {
        buyHeartButton.onClick.AddListener(OnBuyHeartPressed);
        watchAddButton.onClick.AddListener(OnWatchAddPressed);
        skipButton.onClick.AddListener(OnSkipPressed);
        buyGemsButton.onClick.AddListener(OnBuyGemsPressed);
    }

    private void OnWatchAddPressed()
    {
        Hide();
        Game.UI.gemCount.Hide();
        Game.ShowRewardedVideoAd(Game.RewardWathedAd);
    }

    public void OnSkipPressed()
    {
        Hide();
        Game.EndSession();
    }

    private void OnBuyHeartPressed()
    {
        if (Game.Player.CanAfford(cost))
        {
            // Counted before paying so that the next Show quotes the higher price.
            Game.runStats.secondChancesUsed++;
            Game.Player.Pay(cost);
            Hide();
            Game.Continue();
            // Hides the gem counter one second after the game continues.
            Invoke("Continue", 1f);
        }
    }

    private void Continue()
    {
        Game.UI.gemCount.Hide();
    }

    private void OnBuyGemsPressed()
    {
        Game.UI.TryGoHome();
    }

    int cost;
    Vector2 buyHeartPos;
    public override void Show(bool animate = true)
    {
        int chancesUsed = Game.runStats.secondChancesUsed;
        // Moves the gem counter under this panel's parent so it appears alongside the menu.
        Game.UI.gemCount.rectTransform.SetParent(rectTransform.parent);
        Game.UI.gemCount.Show(true);
        Game.UI.playScreen.pauseDUIComponent.Hide(true);
        // The price is 1000 gems times 5 to the power of the chances already used: 1000, then
        // 5000, then 25000.
        cost = (int)(1000 * Mathf.Pow(5, chancesUsed));
        bool canAfford = cost <= Game.playerStats.gems;
        // Only one of the two purchase buttons is shown; the buy-gems button replaces the buy
        // button when the player cannot afford the price.
        Button button = canAfford ? buyHeartButton : buyGemsButton;
        buyGemsButton.gameObject.SetActive(canAfford == false);
        buyHeartButton.gameObject.SetActive(canAfford);
        priceText.text = canAfford ? cost.ToString() : string.Empty;

        if (Game.runStats.addWatched)
        {
            watchAddButton.gameObject.SetActive(false);
            // With the ad button hidden, the remaining button moves to x = -half the panel width.
            Vector2 v = button.image.rectTransform.anchoredPosition;
            Vector2 size = rectTransform.sizeDelta;
            v.x = -size.x / 2f;
            button.image.rectTransform.anchoredPosition = v;
        }
        else
        {
            // The saved position comes from the buy button but is applied to whichever purchase
            // button is visible.
            button.image.rectTransform.anchoredPosition = buyHeartPos;
            watchAddButton.gameObject.SetActive(true);
        }

        base.Show(animate);
    }
}
