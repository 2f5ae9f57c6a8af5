/*
 * Relays consumable use to listeners: Awake looks up three items in Inventory by key and hooks
 * each item's OnUsed to the matching Begin method, which raises the matching Begin event. The End
 * methods are public and are not called here, so end events fire only when another caller invokes
 * them. OnDestroy unhooks the same handlers.
 */
using UnityEngine;
using System;

public class ConsumablesManager : MonoBehaviour {
	public event Action OnSilverHiveBegin;
	public event Action OnSilverHiveEnd;
	public event Action OnGoldenHiveBegin;
	public event Action OnGoldenHiveEnd;
	public event Action OnExtraChanceBegin;
	public event Action OnExtraChanceEnd;
	
	private ConsumableItem extraChance;
	private ConsumableItem silverHive;
	private ConsumableItem goldenHive;
	
	public void SilverHiveBegins()
	{
		// Raising an event with no subscribers would throw on the null delegate, so it is skipped.
		if (OnSilverHiveBegin != null)
			OnSilverHiveBegin();
	}
	public void SilverHiveEnds()
	{
		if (OnSilverHiveEnd != null)
			OnSilverHiveEnd();
	}
	public void GoldenHiveBegins()
	{
		if (OnGoldenHiveBegin != null)
			OnGoldenHiveBegin();
	}
	public void GoldenHiveEnds()
	{
		if (OnGoldenHiveEnd != null)
			OnGoldenHiveEnd();
	}
	public void ExtraChanceBegins()
	{
		if (OnExtraChanceBegin != null)
			OnExtraChanceBegin();
	}
	public void ExtraChanceEnds()
	{
		if (OnExtraChanceEnd != null)
			OnExtraChanceEnd();
	}
	
	void Awake () {
		// A direct cast throws if the item exists but is not a ConsumableItem; a null item stays
		// null.
		extraChance	= (ConsumableItem) Inventory.GetItem("extraChance");
		silverHive 	= (ConsumableItem) Inventory.GetItem("silverHive");
		goldenHive 	= (ConsumableItem) Inventory.GetItem("goldenHive");
		// A missing item is skipped, so its Begin event never fires from use.
		if (extraChance != null)
			extraChance.OnUsed += ExtraChanceBegins;
		if (silverHive != null)
			silverHive.OnUsed += SilverHiveBegins;
		if (goldenHive != null)
			goldenHive.OnUsed += GoldenHiveBegins;
	}
	
	/// <summary>
	/// Unhooking stops the items from calling into this destroyed component.
	/// </summary>
	void OnDestroy () {
		if (extraChance != null)
			extraChance.OnUsed -= ExtraChanceBegins;
		if (silverHive != null)
			silverHive.OnUsed -= SilverHiveBegins;
		if (goldenHive != null)
			goldenHive.OnUsed -= GoldenHiveBegins;
	}
}
