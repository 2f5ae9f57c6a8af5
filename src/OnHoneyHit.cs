/*
 * Any trigger entry credits honeyAmount to the player and removes this element from its block.
 */
using UnityEngine;

public class OnHoneyHit : BlockElement
{
	public int honeyAmount;

	protected virtual void OnTriggerEnter(Collider target)
	{
		GameManager.Player.HoneyMonitor.CollectHoney(honeyAmount);
		Parent.DisableElement(Index);
	}
}
