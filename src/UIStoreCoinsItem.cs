/*
 * Store item whose Item property passes straight through to the UIStoreItem base.
 */
using UnityEngine;

public class UIStoreCoinsItem : UIStoreItem {
    
    public override Item Item
    {
        get
        {
            return base.Item;
        }
        set
        {
            base.Item = value;
        }
    }
}
