// Stand-in for the store's side of in-app purchases (billing): every purchase is answered unpaid, unless a test set nextPurchasePaid, which pays the next one only.
using System;
using UnityEngine;

public class Purchaser : MonoBehaviour
{
	// Tests only: the next purchase is paid (then it resets).
	public static bool nextPurchasePaid;

	public void Init()
	{
		Debug.Log("[billing] store ready (stand-in: purchases are not paid)");
	}

	// Asks the store to buy a product; onResult(productId, paid) is called with the answer.
	public void BuyProductID(string productId, Action<string, bool> onResult)
	{
		bool paid = nextPurchasePaid;
		nextPurchasePaid = false;
		Debug.Log("[billing] purchase " + productId + ": " + (paid ? "paid" : "not paid"));
		if (onResult != null)
			onResult(productId, paid);
	}
}
