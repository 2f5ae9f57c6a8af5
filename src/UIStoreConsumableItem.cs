/*
 * Shows a consumable store entry: after the base class fills the labels, the quantity label reads
 * "x" plus the quantity, capped at the maximum.
 */
using UnityEngine;

public class UIStoreConsumableItem : UIStoreItem {
	public UILabel quantityLabel;
	
	//******************************
	// Overrides
	//******************************
	
	public override Item Item {
		get {
			return base.Item;
		}
		set {
			if(value == null)
				return;
			
			base.Item = value;
			
			ConsumableItem cItem = (ConsumableItem)value;
			
			if(quantityLabel) {
				// With a quantity of 7 and a maximum of 5, the label reads "x5".
				quantityLabel.text = "x" + Mathf.Min(cItem.Quantity, cItem.MaxQuantity);
			}	
		}
	}
}
