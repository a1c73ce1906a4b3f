using DUI;

// The objectives list (current and completed, five a page; its page number is this menu's pageNumber_text) and the statistics.
public class InfoMenu : DUIPanel
{
	public CompleteObjectivesMenu completeObjectivesMenu { get; private set; }
	public StatisticMenu statisticMenu { get; private set; }

	public override void Init()
	{
		base.Init();
		BindTramsforms();
		AddListeners();
	}

	private void BindTramsforms()
	{
		completeObjectivesMenu = transform.FindChild("CompleteObjectivesMenu").GetComponent<CompleteObjectivesMenu>();
		statisticMenu = transform.FindChild("StatisticMenu").GetComponent<StatisticMenu>();

		completeObjectivesMenu.Init();
		statisticMenu.Init();
		completeObjectivesMenu.Show(false);
		statisticMenu.Show(false);
	}

	private void AddListeners()
	{
		onShow += OnShow;
	}

	void OnShow()
	{
		completeObjectivesMenu.UpdateObjectives();
		statisticMenu.UpdateStats();
	}
}
