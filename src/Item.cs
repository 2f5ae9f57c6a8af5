using UnityEngine;

/// <summary>
/// Inventory item on an inventory object: its id, store texts (localization keys), sprite and the
/// price of its ItemPurchase.
/// </summary>
public class Item : MonoBehaviour
{
	public enum Category
	{
		Consumable,
		Permanent,
		Equippable,
		Upgradable
	}

	public string id;
	public string title;
	public string description;
	public string spriteName;

	public string ID
	{
		get { return id; }
	}

	public string Title
	{
		get { return title; }
	}

	public string Description
	{
		get { return description; }
	}

	public string SpriteName
	{
		get { return spriteName; }
	}

	public string Price
	{
		get { return Purchase.Price; }
	}

	// How the item is paid for: the ItemPurchase on the same object.
	public virtual ItemPurchase Purchase
	{
		get { return GetComponent<ItemPurchase>(); }
	}

	// The saved state of this item, kept by the Inventory.
	protected Inventory.Entry State
	{
		get { return Inventory.GetState(id); }
	}
}
