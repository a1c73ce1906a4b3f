/*
 * Main menu panel. Init runs the base panel setup, finds the child buttons and reminder images by
 * hierarchy path, and then wires each button to show one of Game.UI's menus. Binding must come
 * before listeners because the listeners attach to the buttons it assigns. Every time the panel is
 * shown, Game.CheckEvents also runs.
 */
using DUI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MainMenu : DUIPanel
{

    #region Transforms

    public Button getGemsMenuButton { get; private set; }
	public Button skillMenuButton { get; private set; }
	public Button clothMenuButton { get; private set; }
    public Button slotMachineButton { get; private set; }

    public Image clothMenuReminderImage { get; private set; }
	public Image skillMenuReminderImage{ get; private set; }
    public Image getGemsMenuReminderImage { get; private set; }

    public Image slotMachineReminderImage { get; private set; }

    #endregion

    /// <summary>
    /// Meant to run once per instance; a second call would add duplicate click listeners and a
    /// second CheckEvents subscription.
    /// </summary>
    public override void Init()
	{
		base.Init();

        BindTramsforms();

        AddListeners();
    }

    private void BindTramsforms()
    {
        // FindChild returns null when a path does not match, so a renamed child makes GetComponent
        // throw a NullReferenceException.
        getGemsMenuButton = transform.FindChild("getGemsMenu_button").GetComponent<Button>();
        skillMenuButton = transform.FindChild("skillMenu_button").GetComponent<Button>();
        clothMenuButton = transform.FindChild("clothMenu_button").GetComponent<Button>();

        clothMenuReminderImage = transform.FindChild("clothMenu_button/clothMenuReminder_image").GetComponent<Image>();
        skillMenuReminderImage = transform.FindChild("skillMenu_button/skillMenuReminder_image").GetComponent<Image>();
        getGemsMenuReminderImage = transform.FindChild("getGemsMenu_button/getGemsMenuReminder_image").GetComponent<Image>();

        slotMachineButton = transform.FindChild("slotMachine_button").GetComponent<Button>();
        // This reminder is found relative to the slot machine button, not by a path from the
        // panel.
        slotMachineReminderImage = slotMachineButton.transform.FindChild("reminder_image").GetComponent<Image>();
    }

    private void AddListeners()
    {
        getGemsMenuButton.onClick.AddListener(() => { Game.UI.inAppPurchaseMenu.Show(true); });
        skillMenuButton.onClick.AddListener(() => { Game.UI.skillMenu.Show(true); });
        clothMenuButton.onClick.AddListener(() => { Game.UI.shopMenu.Show(true); });
        slotMachineButton.onClick.AddListener(() => { Game.UI.slotMachine.Show(true); });

        selectedOnShowElement = clothMenuButton;

        // Subscribed with +=, so each Init adds another call per show.
        onShow += Game.CheckEvents;
    }
}
