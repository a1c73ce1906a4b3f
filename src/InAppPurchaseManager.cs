using UnityEngine;

// The game's side of a purchase: the gem offers, and what a paid one gives.
public class InAppPurchaseManager : MonoBehaviour
{
	public GemProduct[] products = new GemProduct[0];

	Purchaser purchaser;

	// Joins the store (the Purchaser beside this manager under the Game object).
	public void Init()
	{
		purchaser = Game.Main.GetComponentInChildren<Purchaser>();
	}

	public GemProduct Get(string id)
	{
		return System.Array.Find(products, p => p.id == id);
	}

	// Asks the store; a paid answer gives the product. onResult gets whether it was paid.
	public void Buy(GemProduct product, Sender<bool> onResult)
	{
		purchaser.BuyProductID(product.id, (string id, bool paid) =>
		{
			if (paid)
				Give(id);
			if (onResult != null)
				onResult(paid);
		});
	}

	// Gives a paid product: its gems, and a non-consumable is recorded as bought.
	public void Give(string id)
	{
		GemProduct product = Get(id);
		if (product == null)
		{
			Debug.LogWarning(string.Format("Unknown product {0}.", id));
			return;
		}
		if (!product.consumable)
			Game.playerStats.Purchase(product);
		if (product.gems > 0)
			Game.Player.Reward(product.gems);
		else
			Game.SaveProgress();
	}
}
