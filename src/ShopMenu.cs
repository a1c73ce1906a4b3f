/*
 * Shop screen UI. Init binds child elements by path, then builds one swipe selector per ItemGroup
 * by cloning a template selector. Each selector holds that group's item prefabs plus a trailing
 * null entry shown with the group's soon icon, and each is registered in the horizontal panel
 * swapper. The radio switch chooses the group, and swiping chooses the item. Each change runs
 * OnItemSwap, which fills in the name, description, price, attribute bars and action button from
 * ShopManager's clone of the selected prefab. The action button buys, equips or unequips through
 * ShopManager, and Update counts the seconds the shop stays visible.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DUI;
public class ShopMenu : DUIPanel, IInitializable
{
    public DUISwipeSelector selectorPrefab { get; private set; }

    public List<DUISwipeSelector> selectors { get; private set; }

    public DUIHorizontalSwapper panelSwapper { get; private set; }

    public Text nameText { get; private set; }

    public Text descText { get; private set; }

    public DUIStateButton actionDUIStateButton { get; private set; }

    public DUIRadio switchDUIRadio { get; private set; }

    public Text priceText { get; private set; }

    public DUIButton rightSwipeButton { get; private set; }

    public DUIButton leftSwipeButton { get; private set; }

    public Image[] attributeBar { get; private set; }

    public Button previewButton { get; private set; }

    public DUIButton infoButton { get; private set; }

    /// <summary>
    /// Number of attribute bar images, bound as children named attributeBar0 to attributeBar2.
    /// </summary>
    private const int attributesCount = 3;

    private Item selectedItem;

    private DUIPanel infoPanel;

    private Text infoText;

    private Button infoCloseButton;

    /// <summary>
    /// Full width of an attribute bar, matching an attribute at level 3.
    /// </summary>
    private float barWidth;

    [SerializeField]
    private PreviewMenu preview;

    /// <summary>
    /// Accumulates unscaled seconds while the shop is visible.
    /// </summary>
    private float t;

    public override void Init()
    {
        base.Init();
        // Binding fills the fields that AddListeners uses, so it must come first.
        BindTramsforms();
        AddListeners();
    }

    void BindTramsforms()
    {
        selectorPrefab = Game.UI.GetElement<DUISwipeSelector>("ShopMenu/panels_dUIHorizontalSwapper/mask/container/selector_dUISwipeSelector");
        panelSwapper = transform.FindChild("panels_dUIHorizontalSwapper").GetComponent<DUIHorizontalSwapper>();
        nameText = Game.UI.GetElement<Text>("ShopMenu/name_text");
        descText = Game.UI.GetElement<Text>("ShopMenu/desc_text");
        switchDUIRadio = transform.FindChild("switch_dUIRadio").GetComponent<DUIRadio>();
        priceText = transform.FindChild("price_text").GetComponent<Text>();
        rightSwipeButton = transform.FindChild("rightSwipe_button").GetComponent<DUIButton>();
        leftSwipeButton = transform.FindChild("leftSwipe_button").GetComponent<DUIButton>();
        attributeBar = new Image[attributesCount];
        for (int i = 0; i < attributesCount; i++)
        {
            attributeBar[i] = transform.FindChild(string.Format("attributeBar{0}", i)).GetComponent<Image>();
            // Overwritten on every pass, so the width of the last bar is used for all bars.
            barWidth = attributeBar[i].rectTransform.sizeDelta.x;
        }
        previewButton = transform.FindChild("preview_button").GetComponent<Button>();
        infoButton = transform.FindChild("info_button").GetComponent<DUIButton>();
        actionDUIStateButton = Game.UI.GetElement<DUIStateButton>("ShopMenu/action_dUIStateButton");

        // The info panel is initialized and hidden without animation before its text and close
        // button are looked up.
        infoPanel = transform.FindChild("infoPanel").GetComponent<DUIPanel>();
        infoPanel.Init();
        infoPanel.Hide(false);
        infoText = infoPanel.rectTransform.FindChild("text").GetComponent<Text>();
        infoCloseButton = infoPanel.transform.FindChild("okay_button").GetComponent<Button>();
        infoButton.Init();
        infoButton.Hide(false);
    }

    void AddListeners()
    {
        // The template selector is initialized, cloned once per group and hidden further down.
        selectorPrefab.Init();
        List<ItemGroup> itemGroups = Game.ShopManager.itemGroups;
        // Selector indices match itemGroups indices. The radio index and the swapper index both
        // index into this list.
        selectors = new List<DUISwipeSelector>(itemGroups.Count);
        for (int i = 0; i < itemGroups.Count; i++)
        {
            DUISwipeSelector currentSwipeSelector = Instantiate(selectorPrefab);
            currentSwipeSelector.onObjectSwap += OnItemSwap;

            ItemGroup currentGroup = itemGroups[i];

            panelSwapper.AddObject(currentGroup, null, currentSwipeSelector.GetComponent<RectTransform>());

            selectors.Add(currentSwipeSelector);

            for (int j = 0; j < currentGroup.items.Count; j++)
            {
                currentSwipeSelector.AddObject(currentGroup.items[j], currentGroup.items[j].icon, null);
            }

            // A null entry is appended after the items, so a selector index equal to items.Count
            // means the placeholder, which OnItemSwap and OnActionPressed treat as no item.
            currentSwipeSelector.AddObject(null, currentGroup.soonIcon, null);

            currentSwipeSelector.Init();
            // Each clone is placed beside the template, with its scale reset, its z set to 0, and
            // the template's size and anchored position copied.
            currentSwipeSelector.rectTransform.SetParent(selectorPrefab.rectTransform.parent);
            currentSwipeSelector.rectTransform.localScale = new Vector3(1f, 1f, 1f);
            currentSwipeSelector.rectTransform.SetLocalZ(0f);
            currentSwipeSelector.rectTransform.sizeDelta = selectorPrefab.rectTransform.sizeDelta;
            currentSwipeSelector.rectTransform.anchoredPosition = selectorPrefab.rectTransform.anchoredPosition;
        }

        actionDUIStateButton.onPointerDown += OnActionPressed;

        actionDUIStateButton.Init();
        onShow += OnShow;

        switchDUIRadio.onRadioSwitch += SwitchShop;

        panelSwapper.Init();

        rightSwipeButton.onPointerDown += SwipeRight;

        leftSwipeButton.onPointerDown += SwipeLeft;

        leftSwipeButton.Init();

        rightSwipeButton.Init();

        selectorPrefab.gameObject.SetActive(false);

        // Makes the left swipe button fully opaque at once, with no fade.
        leftSwipeButton.image.CrossFadeAlpha(1, 0f, true);

        preview.Hide(false);

        previewButton.onClick.AddListener(delegate ()
        {
            preview.Show(true);
        });

        infoCloseButton.onClick.AddListener(delegate ()
        {
            infoPanel.Hide(true);
        });

        infoButton.onPointerDown += ShowInfo;
    }

    /// <summary>
    /// Shows the localized description of the current selection in the info panel.
    /// </summary>
    void ShowInfo ()
    {
        infoText.text = Local.__(selectedItem.desc);
        infoPanel.Show(true);
    }

    /// <summary>
    /// When the shop opens, the info panel is hidden instantly, the gem counter is shown and the
    /// current radio index is set again.
    /// </summary>
    void OnShow()
    {
        infoPanel.Hide(false);
        Game.UI.gemCount.Show(true);
        switchDUIRadio.SetRadio(switchDUIRadio.selectedIndex);
    }

    /// <summary>
    /// Swipes the selector of the group panel currently shown, refreshes the arrow buttons and
    /// flags that the swap came from a button click.
    /// </summary>
    void SwipeLeft()
    {
        selectors[panelSwapper.selectedIndex].SwipeLeft();
        CheckSwipeButtons();
        selectors[panelSwapper.selectedIndex].clickedToSwap = true;
    }

    void SwipeRight()
    {
        selectors[panelSwapper.selectedIndex].SwipeRight();
        selectors[panelSwapper.selectedIndex].clickedToSwap = true;
        CheckSwipeButtons();
    }

    /// <summary>
    /// Fills the name, description, name color and price from the given item.
    /// </summary>
    void SetCurrentItem(Item item)
    {
        selectedItem = item;
        nameText.text = Local.__(item.itemName);
        descText.text = Local.__(item.desc);
        nameText.color = item.color;
        SetPriceText(item.price);
    }

    /// <summary>
    /// Sizes the price box from its digit count before setting the text. The formatted price with
    /// spaces removed is measured at 12.3 units per character plus 30. For example, 500 gives 3
    /// characters, so 3 × 12.3 + 30 = 66.9.
    /// </summary>
    void SetPriceText(int price)
    {
        Vector2 size = priceText.rectTransform.sizeDelta;
        size.x = price.ToString("N0", UIManager.SPACE_FORMAT_INFO).Replace(" ", string.Empty).Length * 12.3f + 30;
        priceText.rectTransform.sizeDelta = size;
        Vector2 pos = priceText.rectTransform.anchoredPosition;
        pos.x = 0f;
        priceText.rectTransform.anchoredPosition = pos;
        priceText.text = price.ToString("N0", UIManager.SPACE_FORMAT_INFO);
    }

    /// <summary>
    /// Runs when a selector changes item. The index is taken within the group that the radio switch
    /// selects.
    /// </summary>
    void OnItemSwap(int index)
    {
        if (!hidden)
        {
            Game.SoundManager.PlaySwipe();
        }
        ItemGroup currentDatas = Game.ShopManager.itemGroups[switchDUIRadio.selectedIndex];

        // Placeholder entry: clears the texts, hides the price and info button, disables the
        // action button and hides every attribute bar.
        if (index >= currentDatas.items.Count)
        {
            nameText.text = string.Empty;
            descText.text = string.Empty;
            priceText.gameObject.SetActive(false);
            actionDUIStateButton.SetState(DUIStateButton.State.DISABLED);
            CheckSwipeButtons();
            for (int j = 0; j < attributeBar.Length; j++)
                attributeBar[j].enabled = false;
            infoButton.Hide(true);
            return;
        }

        if (actionDUIStateButton.hidden)
            actionDUIStateButton.Show(true);
        infoButton.Show(true);

        // Uses the live clone rather than the prefab, so purchased and equipped reflect current
        // state.
        Item curItem = Game.ShopManager.Get(currentDatas.items[index]);
        priceText.gameObject.SetActive(true);

        for (int j = 0; j < attributesCount; j++)
        {
            if (j < curItem.attributes.Length)
            {
                ItemAttribute currentAttribute = curItem.attributes[j];
                attributeBar[j].enabled = true;
                Image bar = attributeBar[j];
                bar.sprite = currentAttribute.sprite;
                // Bar width scales with attribute level out of 3. For example, with barWidth 150
                // and level 2, the width is 150 × 2 / 3 = 100. Bars beyond the item's attribute
                // count are disabled.
                bar.rectTransform.sizeDelta = new Vector2(barWidth * (currentAttribute.level / 3f), bar.rectTransform.sizeDelta.y);
                bar.rectTransform.anchoredPosition = new Vector2(0f, bar.rectTransform.anchoredPosition.y);
            }
            else
            {
                attributeBar[j].enabled = false;
            }


        }

        selectedItem = curItem;

        SetButtonState(curItem);

        SetCurrentItem(selectedItem);

        CheckSwipeButtons();
    }

    /// <summary>
    /// Shows the chosen group's panel and refreshes the details for that group's current selection.
    /// </summary>
    void SwitchShop(int index)
    {
        panelSwapper.SetCurrent(index);
        OnItemSwap(selectors[index].selectedIndex);
    }

    /// <summary>
    /// When the selector is in the middle, both arrows are shown. Otherwise the right arrow fades
    /// out on the last entry and the left arrow on the first, each over 0.2 seconds.
    /// </summary>
    void CheckSwipeButtons(bool animate = true)
    {
        DUISwipeSelector selctr = selectors[panelSwapper.selectedIndex];
        if (selctr.isInTheMiddle)
        {
            rightSwipeButton.image.CrossFadeAlpha(1, 0.2f, true);
            leftSwipeButton.image.CrossFadeAlpha(1, 0.2f, true);
        }
        else
        {
            rightSwipeButton.image.CrossFadeAlpha((selctr.isLastItem ? 0 : 1), 0.2f, true);
            leftSwipeButton.image.CrossFadeAlpha((selctr.isFirstItem ? 0 : 1), 0.2f, true);
        }

    }

    /// <summary>
    /// Not purchased gives ACTIVE, the buy state. Purchased and equipped gives ACTIVATED. Purchased
    /// but unequipped gives INACTIVE.
    /// </summary>
    public void SetButtonState(Item item, bool animate = true)
    {
        DUIStateButton.State state = DUIStateButton.State.ACTIVE;
        if (item.purchased)
        {
            state = item.equipped ? DUIStateButton.State.ACTIVATED : DUIStateButton.State.INACTIVE;
        }
        actionDUIStateButton.SetState(state, animate);
    }

    protected override void Update()
    {
        // Once per accumulated second of visible time, the store-time counter goes up. The
        // achievement fires only when it reaches exactly 120. Resetting t to 0 drops any fraction
        // past one second.
        if (!hidden && Game.loaded)
        {
            t += Time.unscaledDeltaTime;
            if (t >= 1f)
            {
                t = 0;
                Game.playerStats.secondsSpendInStore++;
                if (Game.playerStats.secondsSpendInStore == 120)
                {
                    GooglePlayServices.UnlockAchievement("ACHIEVEMENT_ID_STORE_TIME");
                }
            }
        }

        base.Update();
    }

    /// <summary>
    /// Reads the selected object from the selector of the radio's group. A null result means the
    /// placeholder, so the denied sound plays. The clone is then looked up by level and type.
    /// </summary>
    void OnActionPressed()
    {
        selectedItem = selectors[switchDUIRadio.selectedIndex].GetObject<Item>();
        if (selectedItem == null)
        {
            Game.SoundManager.Play(Game.SoundManager.deniedSound);
            return;
        }
        Item curItem = Game.ShopManager.Get(selectedItem.level, selectedItem.type);
        if (curItem.purchased)
        {
            if (!curItem.equipped)
            {
                Game.ShopManager.Equip(curItem);
                actionDUIStateButton.SetState(DUIStateButton.State.ACTIVATED);
            }
            else
            {
                // Unequipping sets the flags directly and does not go through ShopManager.Equip.
                curItem.equipped = false;
                Game.Player.changedOutFit = true;
                actionDUIStateButton.SetState(DUIStateButton.State.INACTIVE);
            }
        }
        else
        {
            // A successful purchase equips the item right away. A failed one leaves the button in
            // its buy state.
            bool bought = Game.ShopManager.Buy(curItem);
            if (bought)
            {
                Game.ShopManager.Equip(curItem);
                actionDUIStateButton.SetState(DUIStateButton.State.ACTIVATED);
            }
            else
            {
                actionDUIStateButton.SetState(DUIStateButton.State.ACTIVE);
            }
        }
    }
}
