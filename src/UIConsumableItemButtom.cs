/*
 * A button offering one consumable item. Activate decides whether it can be offered and shows or
 * hides it; a click buys the item first when none is held, then uses it.
 */
using UnityEngine;

public class UIConsumableItemButtom : MonoBehaviour
{
	public UIEquipScreen manager;
	public UILabel description;

	private ConsumableItem item;

	public ConsumableItem Item
	{
		get
		{
			return item;
		}
	}

	/// <summary>
	/// Keeps the item even when refusing it. Refuses when the item is missing, the player cannot
	/// pay the price, or Used has reached maxUse. Price is a string that int.Parse must read as a
	/// whole number.
	/// </summary>
	public bool Activate(ConsumableItem item)
	{
		this.item = item;

		if (!item || !Wallet.HasCoins(int.Parse(item.Price)) 
		    || item.Used >= item.maxUse)
		{
			Hide();
			return false;
		}

		if (description)
		{
			description.text = item.Price;
		}

		Show();

		return true;
	}

	public void Show()
	{
		gameObject.SetActiveRecursively(true);
	}

	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}

	private void OnClick()
	{
		Debug.Log("asdasdasdasdasdasdasdasdas");
		// With no stock, the click costs a purchase; a failed Buy ends the click without using the
		// item.
		if (item.Quantity <= 0 &&
		   !manager.Buy(item))
		{
			return;
		}
		 
		if (item)
		{
			item.Use();
		}
	}
}
