/*
 * Builds one buy button per gem product by copying the template row, labels it with the product's
 * gem count, and then hides the template. Price labels are refreshed whenever the menu is shown,
 * after a paid purchase and on a language change. Binding has to run before AddListeners, because
 * UpdateProducts reads the buttons array that binding fills.
 */
using UnityEngine.UI;
using DUI;

// A button per gem offer; buying goes through the store.
public class InAppPurchaseMenu : DUIPanel
{
	public Button productButton { get; private set; }

	Button[] buttons;

	public override void Init()
	{
		base.Init();
		BindTramsforms();
		AddListeners();
	}

	private void BindTramsforms()
	{
		productButton = transform.FindChild("product_button").GetComponent<Button>();

		GemProduct[] products = Game.InAppPurchaseManager.products;
		buttons = new Button[products.Length];
		for (int i = 0; i < products.Length; i++)
		{
			GemProduct product = products[i];
			Button button = CopyRow(productButton, "product" + i + "_button", i);
			button.transform.FindChild("gems_text").GetComponent<Text>().text = product.gems.ToString("N0", UIManager.SPACE_FORMAT_INFO);
			// Each closure captures the product declared inside the loop, so every button buys its
			// own product.
			button.onClick.AddListener(() => Buy(product));
			buttons[i] = button;
		}
		productButton.gameObject.SetActive(false);
	}

	private void AddListeners()
	{
		onShow += UpdateProducts;
		UpdateProducts();
	}

	// Prices, and bought non-consumables marked as such.
	public void UpdateProducts()
	{
		GemProduct[] products = Game.InAppPurchaseManager.products;
		// The loop runs over the buttons built at Init and indexes products with the same i, so
		// products must still hold at least that many entries.
		for (int i = 0; i < buttons.Length; i++)
		{
			GemProduct product = products[i];
			bool purchased = !product.consumable && Game.playerStats.IsPurchased(product);
			buttons[i].transform.FindChild("price_text").GetComponent<Text>().text = purchased ? Local.__("Purchased") : product.price;
		}
	}

	void Buy(GemProduct product)
	{
		// A non-consumable that has already been bought is not sold again, while consumables can
		// be bought any number of times.
		if (!product.consumable && Game.playerStats.IsPurchased(product))
			return;

		Game.InAppPurchaseManager.Buy(product, (bool paid) =>
		{
			if (paid)
			{
				UpdateProducts();
				Game.UI.dialog.ShowInfo(Local.__("Thank you!"));
			}
			else
			{
				Game.UI.dialog.ShowInfo(Local.__("Something went wrong!"));
			}
		});
	}

	public override void UpdateLang()
	{
		base.UpdateLang();
		// The buttons array is still null if a language change arrives before Init has bound the
		// rows.
		if (buttons != null)
			UpdateProducts();
	}
}
