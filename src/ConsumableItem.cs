// Inventory item used up one unit at a time: owned quantity, uses in this run (reset on each game load) and OnUsed.
using UnityEngine;

public class ConsumableItem : Item
{
	public int maxQuantity;
	public int maxUse;

	public event System.Action OnUsed;

	private int used;

	public int Quantity
	{
		get { return State.quantity; }
		internal set { State.quantity = value; }
	}

	/// <summary>
	/// Cap of the quantity shown in the store.
	/// </summary>
	public int MaxQuantity
	{
		get { return maxQuantity; }
	}

	public int Used
	{
		get { return used; }
	}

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
		if(Quantity <= 0)
			return;
		Quantity--;
		used++;
		Inventory.Persist();
		Inventory.Updated();
		if(OnUsed != null)
			OnUsed();
	}

	private void OnGameLoaded()
	{
		used = 0;
	}
}
