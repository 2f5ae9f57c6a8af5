/*
 * On any trigger entry, asks the worlds manager to change world, then disables this element in its
 * parent block.
 */
using UnityEngine;


public class OnWorldPortalHit : BlockElement {
	
	private WorldsManager worldsManager;
	
	private void Awake () {
		this.worldsManager = GameManager.WorldsManager;
	}
	
	private void OnTriggerEnter ( Collider target ) {
		this.worldsManager.ChangeWorldTo();
		this.Parent.DisableElement(this.Index);
	}
}
