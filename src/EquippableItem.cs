using UnityEngine;

/// <summary>
/// Permanent item that can be put in use; only one equippable is in use at a time.
/// </summary>
public class EquippableItem : PermanentItem
{
	public bool Equipped
	{
		get { return State.equipped; }
		set { State.equipped = value; }
	}

	public void Equip()
	{
		foreach(Item item in Inventory.Items)
		{
			EquippableItem other = item as EquippableItem;
			if(other != null)
				other.Equipped = other == this;
		}
		Inventory.Persist();
		Inventory.Updated();
	}
}
