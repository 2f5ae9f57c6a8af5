using UnityEngine;

/// <summary>
/// Purchase service: pays for an item through its ItemPurchase and hands over what was paid for.
/// </summary>
public static class Store
{
	// BuySuccesfull (what coin payments answer) is another name for Success (what the store screen
	// waits for).
	public enum Status
	{
		Success,
		BuySuccesfull = Success,
		NotEnoughCoins,
		WaitingForInApp,
		UpgradeAtMaxLevel,
		Error
	}

	public static Status BuyItem(Item item)
	{
		UpgradableItem upgrade = item as UpgradableItem;
		if(upgrade != null && upgrade.Level >= upgrade.MaxLevel)
			return Status.UpgradeAtMaxLevel;
		// A permanent item is bought once.
		PermanentItem permanent = item as PermanentItem;
		if(permanent != null && permanent.Purchased)
			return Status.Error;

		Status status = item.Purchase.Buy();
		if(status == Status.Success)
			Deliver(item);
		return status;
	}

	// Marks an item bought without paying (the contents of a bought pack); the caller persists.
	public static void SetPurchasedItem(PermanentItem item)
	{
		if(item.Purchased)
			return;
		item.Purchased = true;
		Inventory.Updated();
	}

	// Applies a paid purchase by kind: one more consumable, the next level, or bought.
	internal static void Deliver(Item item)
	{
		ConsumableItem consumable = item as ConsumableItem;
		UpgradableItem upgrade = item as UpgradableItem;
		if(consumable != null)
			consumable.Quantity++;
		else if(upgrade != null)
			upgrade.Level++;
		else
			((PermanentItem)item).Purchased = true;
		Inventory.Persist();
		Inventory.Updated();
	}
}
