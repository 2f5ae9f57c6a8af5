using UnityEngine;

/// <summary>
/// How an item is paid for: its price text and the payment (GameMoneyItem: coins, InAppItem: real
/// money).
/// </summary>
public abstract class ItemPurchase : MonoBehaviour
{
	public abstract string Price { get; set; }

	public abstract Store.Status Buy();
}
