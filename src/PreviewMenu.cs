using DUI;

// The shop's preview panel (ShopMenu's preview button shows it, the back button leaves it).
public class PreviewMenu : DUIPanel
{
}
