/*
 * Shows the three current objectives followed by the completed ones, in pages of five bars, with
 * swipe buttons that flip pages behind a quick fade. A template bar is cloned five times once the
 * UI has loaded. Rearrange then fills, positions and toggles those clones from Game.objectiveStats
 * for the current page, and recomputes the page count and the page label each time. The swipe
 * handlers update currentPage and button visibility first, then start the fade, which calls
 * Rearrange at its blank moment.
 */
using DUI;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class CompleteObjectivesMenu : DUIPanel
{
    /// <summary>
    /// Pooled clones of the template bar; Rearrange does nothing until SpawnObjectives has filled
    /// this list.
    /// </summary>
    List<DUIObjectiveBar> bars = new List<DUIObjectiveBar>(5);
    RectTransform container;
    int itemsPerPage = 5;
    int currentPage;
    int maxPages;

    public DUIObjectiveBar barDUIObjectiveBar { get; private set; }
    public Text nameText { get; private set; }
    public Text pageNumberText { get; private set; }
    public DUIButton leftSwipeButton { get; private set; }
    public DUIButton rightSwipeButton { get; private set; }

    CanvasGroup group;

    public override void Init()
    {
        base.Init();
        BindTramsforms();
        AddListeners();
    }

    private void BindTramsforms()
    {
        // Template bar: it is hidden after cloning, and its parent doubles as the container the
        // clones are placed in.
        barDUIObjectiveBar = transform.FindChild("Objectives/bar_dUIObjectiveBar").GetComponent<DUIObjectiveBar>();
        container = barDUIObjectiveBar.transform.parent.GetComponent<RectTransform>();
        nameText = transform.FindChild("Objectives/bar_dUIObjectiveBar/name_text").GetComponent<Text>();
        // The page label belongs to the info menu rather than this panel, which is why Hide and
        // OnShow switch it on and off by hand.
        pageNumberText = Game.UI.infoMenu.transform.FindChild("pageNumber_text").GetComponent<Text>();
        leftSwipeButton = transform.FindChild("leftSwipe_button").GetComponent<DUIButton>();
        rightSwipeButton = transform.FindChild("rightSwipe_button").GetComponent<DUIButton>();
        group = GetComponent<CanvasGroup>();

        barDUIObjectiveBar.Init();
    }

    private void AddListeners()
    {
        // SpawnObjectives removes itself from onUILoad, so the bars are created only once.
        Game.UI.onUILoad += SpawnObjectives;
        leftSwipeButton.Init();
        rightSwipeButton.Init();
        leftSwipeButton.onPointerDown += SwipeLeft;
        rightSwipeButton.onPointerDown += SwipeRight;
        // Page 0 has no previous page, so the left button starts hidden.
        leftSwipeButton.Hide(false);
        onShow += OnShow;
    }

    /// <summary>
    /// Fades the group out at 10 alpha per unscaled second, runs onBlank while the panel is
    /// invisible, then fades back in; this takes about 0.1 s each way even when the game is paused.
    /// </summary>
    IEnumerator swapAlpha(CoroutineAction onBlank)
    {
        while (group.alpha > 0)
        {
            group.alpha -= Time.unscaledDeltaTime * 10;
            yield return null;
        }

        onBlank();

        while (group.alpha < 1)
        {
            group.alpha += Time.unscaledDeltaTime * 10;
            yield return null;
        }
    }

    public override void Hide(bool animate = true)
    {
        base.Hide(animate);
        pageNumberText.gameObject.SetActive(false);
    }

    void OnShow()
    {
        pageNumberText.gameObject.SetActive(true);
        group.alpha = 1;
        Rearrange();
    }

    public void UpdateObjectives()
    {
        currentPage = 0;
        leftSwipeButton.Hide(false);
        Rearrange();
    }

    private void SetContainerSize(int count)
    {
        // Keeps the container between three and five bars tall, e.g. 3 + 0 completed gives 3 and 3
        // + 9 gives 5.
        count = Mathf.Clamp(count, 3, itemsPerPage);

        float size = barDUIObjectiveBar.rectTransform.sizeDelta.y;
        container.sizeDelta = new Vector2(container.sizeDelta.x, size * count);
    }

    private void SwipeLeft()
    {
        if (currentPage > 0)
        {
            // Going from page 1 to page 0 leaves no earlier page.
            if (currentPage == 1)
            {
                leftSwipeButton.Hide(true);
            }
            // Leaving the last page means a next page exists again.
            if (currentPage == maxPages - 1)
            {
                rightSwipeButton.Show(true);
            }

            currentPage--;
            // Stops any fade already running, so two fades never change alpha at the same time.
            StopAllCoroutines();
            StartCoroutine(swapAlpha(Rearrange));
        }
    }

    private void SwipeRight()
    {
        if (currentPage < maxPages - 1)
        {
            // Moving onto the last page leaves no next page.
            if (currentPage == maxPages - 2)
            {
                rightSwipeButton.Hide(true);
            }
            if (currentPage == 0)
            {
                leftSwipeButton.Show(true);
            }

            currentPage++;
            StopAllCoroutines();
            StartCoroutine(swapAlpha(Rearrange));
        }
    }

    private void SpawnObjectives()
    {
        for (int i = 0; i < itemsPerPage; i++)
        {
            bars.Add(CreateBar());
        }

        // Only the clones should be visible; the template stays as a position and size reference.
        barDUIObjectiveBar.gameObject.SetActive(false);
        Rearrange();
        Game.UI.onUILoad -= SpawnObjectives;
    }

    private DUIObjectiveBar CreateBar()
    {
        DUIObjectiveBar bar = Instantiate(barDUIObjectiveBar);
        bar.gameObject.SetActive(true);
        // Sharing the template's parent puts the clones inside the container.
        bar.transform.SetParent(barDUIObjectiveBar.transform.parent);
        bar.transform.localScale = new Vector3(1f, 1f, 1f);
        bar.transform.SetLocalZ(0);
        bar.Init();

        return bar;
    }

    private void Rearrange()
    {
        if (bars.Count == 0)
        {
            return;
        }

        // Each bar is placed one bar height below the previous one, starting at the template's
        // anchored position.
        float barSize = barDUIObjectiveBar.rectTransform.sizeDelta.y;
        Vector2 pos = barDUIObjectiveBar.rectTransform.anchoredPosition;
        float originY = pos.y;

        List<Objective> complete = Game.objectiveStats.completedObjectives;
        List<Objective> current = Game.objectiveStats.currentObjectives;
        maxPages = 1;

        // Counts pages over 3 current plus the completed items, starting a new page after every
        // five; e.g. 3 + 9 = 12 items wraps after items 5 and 10, giving 3 pages.
        int itemCounter = 0;
        for (int i = 0; i < 3 + complete.Count; i++)
        {
            itemCounter++;
            if (itemCounter > itemsPerPage)
            {
                itemCounter = 1;
                maxPages++;
            }
        }

        pageNumberText.text = string.Format("{0}/{1}", currentPage + 1, maxPages);

        if (currentPage == 0)
        {
            SetContainerSize(3 + complete.Count);

            // The first page always opens with three current objectives, so current must hold at
            // least three entries.
            for (int i = 0; i < 3; i++)
            {
                DUIObjectiveBar bar = bars[i];
                bar.gameObject.SetActive(true);
                pos.y = -(i * barSize) + originY;
                bar.rectTransform.anchoredPosition = pos;
                bar.SetCurrent(current[i]);
                bar.toggle.isOn = true;
            }

            // The last two slots of page 0 show the first completed objectives and hide any slot
            // that has none.
            for (int i = 3; i < itemsPerPage; i++)
            {
                DUIObjectiveBar bar = bars[i];
                if (i - 3 < complete.Count)
                {
                    bar.gameObject.SetActive(true);
                    pos.y = -(i * barSize) + originY;
                    bar.rectTransform.anchoredPosition = pos;
                    bar.SetComplete(complete[i - 3]);
                    bar.toggle.isOn = false;
                }
                else
                {
                    bar.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // Index of the first completed objective on this page: page 0 already showed two, so
            // page p starts at 5p - 3, e.g. page 1 starts at 2 and page 2 at 7.
            int min = currentPage == 1 ? itemsPerPage - 3 : (itemsPerPage * currentPage) - 3;

            SetContainerSize(complete.Count - min);

            for (int i = 0; i < itemsPerPage; i++)
            {
                int idx = i + min;

                // Slots past the end of the completed list are hidden, which leaves a partial last
                // page.
                if (idx < complete.Count)
                {
                    DUIObjectiveBar bar = bars[i];
                    bar.gameObject.SetActive(true);
                    pos.y = -(i * barSize) + originY;
                    bars[i].rectTransform.anchoredPosition = pos;
                    bars[i].SetComplete(complete[idx]);
                    bar.toggle.isOn = false;
                }
                else
                {
                    bars[i].gameObject.SetActive(false);
                }
            }
        }

        // With a single page there is nothing to swipe to, so the right button is hidden at once
        // without animating.
        if (maxPages <= 1)
        {
            rightSwipeButton.Hide(false);
        }
        else
        {
            rightSwipeButton.Show(false);
        }
    }
}
