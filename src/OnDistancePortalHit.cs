/*
 * On any trigger entry, starts the player's distance portal and disables this element in its
 * parent block.
 */
using UnityEngine;

public class OnDistancePortalHit : BlockElement {
	
	private void OnTriggerEnter ( Collider target ) {
		print("Hive Portal OnTriggerEnter");
		GameManager.Player.Ai.ActivateDistancePortal();
		Parent.DisableElement(Index);
	}
}
