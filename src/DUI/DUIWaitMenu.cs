// DUIWaitMenu: the "please wait" panel shown while a save loads; the game hides it when loading ends. An overlay panel.
// Layout: any (e.g. a Text with the message).
namespace DUI
{
	public class DUIWaitMenu : DUIPanel
	{
	}
}
