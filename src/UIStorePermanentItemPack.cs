using UnityEngine;
using System.Collections.Generic;

public class UIStorePermanentItemPack : UIStoreItem {
	public List<string> packIds;
	
	protected List<PermanentItem> permanentItems;
	
	private bool updatingItems;
	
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
	
	protected override void Awake ()
	{
		base.Awake ();
		
		permanentItems = new List<PermanentItem>();
		updatingItems = false;
		
		// Ids not found in the inventory are skipped.
		foreach(string id in packIds) {
			PermanentItem pItem = (PermanentItem)Inventory.GetItem(id);
			if(pItem != null) {
				permanentItems.Add(pItem);
			}
		}
		//We have to locally sync our pack purchased with the other items
		Inventory.OnItemsUpdated += OnItemsUpdated;
	}
	
	void OnDestroy() {
		Inventory.OnItemsUpdated -= OnItemsUpdated;
	}
	
	protected override void OnEnable ()
	{
		// Same as UIStorePermanentItem.OnEnable. The base OnEnable is empty, so skipping it
		// changes nothing.
		PermanentItem pItem = (PermanentItem)Item;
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
	//Update every item item thats not this one
	private void OnItemsUpdated() {
		//Update our pack
		this.Item = this.Item;
		PermanentItem pItem = (PermanentItem)this.Item;
		
		// Only a purchased pack spreads its state, and never while its own marking loop is
		// running.
		if(!pItem.Purchased || updatingItems)
		{
			return;
		}
		
		//Update every permanent item we are supposed to
		updatingItems = true;
		foreach(PermanentItem pI in permanentItems) {
			Store.SetPurchasedItem(pI);
		}
		updatingItems = false;
		Inventory.Persist();
	}
}
