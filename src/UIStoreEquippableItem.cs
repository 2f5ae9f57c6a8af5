/*
 * Shows an equippable store entry whose equip button is visible only once the item is purchased.
 * Both setting Item and enabling the object choose between hiding that button and calling
 * MakeUnbuyable, which shows the button and styles it from the item's Equipped flag. Select asks
 * the store to call Unselect on every equippable entry before it equips this one.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStoreEquippableItem : UIStoreItem {
	public UISprite equipButtonSprite;
	public List<UILabel> equipButtonLabel;
	public GameObject equipButton;
	
	EquippableItem equippableItem;
	
	//******************************
	// Overrides
	//******************************
	
	public override Item Item {
		get {
			return base.Item;
		}
		set {
			base.Item = value;
			
			// A null value leaves this field null and returns here.
			equippableItem = (EquippableItem)value;
			if(!equippableItem)
				return;
			
			if(equippableItem.Purchased) {
				MakeUnbuyable();
			}
			else {
				equipButton.SetActiveRecursively(false);
			}
		}
	}
	
	public UIStoreScreen _Store {
		get {
			return _store;
		}
		set {
			_store = value;
		}
	}
	
	void OnEnable() {
		EquippableItem eItem = (EquippableItem)Item;
		if(!eItem)
			return;
		if(eItem.Purchased) {
			MakeUnbuyable();
		}
		else {
			equipButton.SetActiveRecursively(false);
		}
	}
	
	//******************************
	// Public methods
	//******************************
	/// <summary>
	/// Called by other objects once they are unselected
	/// </summary>
	public void Unselect() {
		equippableItem.Equipped = false;
		Equip(false);
	}
	
	/// <summary>
	/// Called by Store
	/// </summary>
	public void Select() {
		// UnselectAll also unselects this entry, so Equip(true) must run after it to leave this
		// entry marked as in use.
		_store.UnselectAll();
		equippableItem.Equip();
		Equip(true);
	}
	
	//******************************
	// Protected methods
	//******************************
	
	protected override void MakeUnbuyable() {
		//this is garanteed to be true
		base.MakeUnbuyable();
		equipButton.SetActiveRecursively(true);
		
		Equip(equippableItem.Equipped);
	}
	
	private void Equip(bool isEquipped) {
		// An unequipped item gets the plain sprite and the "equip" text; an equipped item gets the
		// selected sprite and the "in use" text.
		equipButtonSprite.spriteName = (!isEquipped) ? "but_mediumYellow" : "but_mediumYellowSelected";
		foreach(UILabel label in equipButtonLabel)
			label.text = (!isEquipped) ? "equip" : "in use";
	}
}
