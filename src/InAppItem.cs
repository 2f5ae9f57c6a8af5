using UnityEngine;

/// <summary>
/// Real-money payment of the Item on the same object; only the billing service's completed purchase
/// delivers it.
/// </summary>
public class InAppItem : ItemPurchase
{
	// The store's product id.
	public string id;
	// Shown until InAppPurchase.UpdateItems replaces it with the store's price text.
	public string price;

	public Item Parent
	{
		get { return GetComponent<Item>(); }
	}

	public override string Price
	{
		get { return price; }
		set { price = value; }
	}

	public override Store.Status Buy()
	{
		InAppPurchase.Purchase(this);
		return Store.Status.WaitingForInApp;
	}

	void Awake()
	{
		InAppPurchase.OnPurchaseCompleted += OnPurchaseCompleted;
	}

	void OnDestroy()
	{
		InAppPurchase.OnPurchaseCompleted -= OnPurchaseCompleted;
	}

	private void OnPurchaseCompleted(InAppItem item)
	{
		if(item == this)
			Store.Deliver(Parent);
	}
}
