using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Inventory item bought level by level; each level has its own ItemPurchase, so Price is always
/// the next level's.
/// </summary>
public class UpgradableItem : Item
{
	// One per level: levelPurchases[0] buys level 1.
	public List<ItemPurchase> levelPurchases;

	public int Level
	{
		get { return State.level; }
		internal set { State.level = value; }
	}

	public int MaxLevel
	{
		get { return levelPurchases.Count; }
	}

	// At the top level the last level's purchase is kept, so the price text stays readable.
	public override ItemPurchase Purchase
	{
		get { return levelPurchases[Mathf.Min(Level, MaxLevel - 1)]; }
	}
}
