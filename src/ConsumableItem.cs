using UnityEngine;

/// <summary>
/// Inventory item used up one unit at a time: owned quantity, uses in this run (reset on each game
/// load) and OnUsed.
/// </summary>
public class ConsumableItem : Item
{
	public int maxQuantity;
	public int maxUse;

	public event System.Action OnUsed;

	public int Quantity
	{
		get { return State.quantity; }
		internal set { State.quantity = value; }
	}

	// Cap of the quantity shown in the store.
	public int MaxQuantity
	{
		get { return maxQuantity; }
	}

	public int Used { get; private set; }

	void Awake()
	{
		GameCycle.OnGameLoaded += OnGameLoaded;
	}

	void OnDestroy()
	{
		GameCycle.OnGameLoaded -= OnGameLoaded;
	}

	public void Use()
	{
		Quantity--;
		Used++;
		Inventory.Persist();
		Inventory.Updated();
		if(OnUsed != null)
			OnUsed();
	}

	private void OnGameLoaded()
	{
		Used = 0;
	}
}
