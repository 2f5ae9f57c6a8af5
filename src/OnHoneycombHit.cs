/*
 * Works like a honey hit, but the amount is credited as honeycomb.
 */
using UnityEngine;

public class OnHoneycombHit : OnHoneyHit
{
	protected override void OnTriggerEnter(Collider target)
	{
		GameManager.Player.HoneyMonitor.CollectHoneycomb(honeyAmount);
		Parent.DisableElement(Index);
	}
}
