// Stand-in for the platform billing service: no payment is possible here, so purchases fail and restores find nothing.
using System.Collections.Generic;
using UnityEngine;

public class BillingService : MonoBehaviour
{
	// Only a test's own call sets this: purchases are then answered as paid.
	public static bool AnswerPaid;

	// Answered at the next Update, like a real store: the game marks itself waiting only after the request returns.
	List<string> purchases = new List<string>();
	bool restore;

	void OnEnable()
	{
		InAppPurchase.OnPurchase += OnPurchase;
		InAppPurchase.OnRestore += OnRestore;
	}

	void OnDisable()
	{
		InAppPurchase.OnPurchase -= OnPurchase;
		InAppPurchase.OnRestore -= OnRestore;
	}

	void OnPurchase(InAppItem item)
	{
		purchases.Add(item.id);
	}

	void OnRestore()
	{
		restore = true;
	}

	void Update()
	{
		List<string> asked = purchases;
		purchases = new List<string>();
		foreach (string id in asked)
		{
			if (AnswerPaid)
			{
				Debug.Log("Billing: purchase " + id + " -> paid");
				InAppPurchase.PurchaseCompleted(id);
			}
			else
			{
				Debug.Log("Billing: purchase " + id + " -> failed");
				InAppPurchase.PurchaseFailed("Not paid.");
			}
		}
		if (restore)
		{
			restore = false;
			Debug.Log("Billing: restore -> failed");
			InAppPurchase.RestoreFailed();
		}
	}
}
