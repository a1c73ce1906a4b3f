/*
 * Sets up the entry panel: finds its play_button child, wires its click handler and starts hidden.
 * A click starts a game session, then moves every DUIPanel in the scene, this one included, to its
 * hidden position.
 */
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class EntryMenu : DUIPanel
{
    #region Components

    public Button playButton { get; private set; }

    #endregion

    #region Public Methods
    #region Init
    public override void Init()
    {
        base.Init();
        playButton = transform.FindChild("play_button").GetComponent<Button>();
        AddListeners();
        Show(false);
    }

    private void AddListeners()
    {
        playButton.onClick.AddListener(() =>
        {
            Game.StartSession();
            // FindObjectsOfType returns only active panels, so inactive ones keep their current
            // position.
            foreach (DUIPanel panel in FindObjectsOfType<DUIPanel>())
            {
                panel.SetHiddenPosition();
            }
        });
    }
    #endregion

    #endregion
}
