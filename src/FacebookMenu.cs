using DUI;

// A panel the UI initialises and hides; nothing in the game opens it or asks more of it.
public class FacebookMenu : DUIPanel
{
}
