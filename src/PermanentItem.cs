using UnityEngine;

/// <summary>
/// Inventory item bought once and kept.
/// </summary>
public class PermanentItem : Item
{
	public bool Purchased
	{
		get { return State.purchased; }
		internal set { State.purchased = value; }
	}
}
