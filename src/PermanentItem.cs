// Inventory item bought once and kept.
using UnityEngine;

public class PermanentItem : Item
{
	public bool Purchased
	{
		get { return State.purchased; }
		internal set { State.purchased = value; }
	}
}
