/*
 * Shows a permanent store entry. Setting a purchased item calls MakeUnbuyable, and each enable
 * hides either the purchased markers or the buy controls, depending on Purchased.
 */
using UnityEngine;

public class UIStorePermanentItem : UIStoreItem {
	protected override void OnEnable ()
	{
		base.OnEnable ();
		PermanentItem pItem = (PermanentItem)Item;
		// Each branch touches only one list; the other list keeps its current active state.
		if(!pItem.Purchased) {
			//Remove the "already purchased sprite" (activeObjectsWhenUnbuyable)
			foreach(GameObject go in activeObjectsWhenUnbuyable) {
				go.SetActiveRecursively(false);
			}
		}
		else {
			//Disable buttons and other stuff
			foreach(GameObject go in objectsToMakeUnbuyable) {
				go.SetActiveRecursively(false);
			}
		}
	}
	public override Item Item {
		get {
			return base.Item;
		}
		set {
			if(value == null)
				return;
			
			base.Item = value;
			
			PermanentItem pItem = (PermanentItem)value;
			
			if(pItem.Purchased) {
				MakeUnbuyable();
			}
		}
	}
}
