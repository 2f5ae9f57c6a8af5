/*
 * Store entry for an upgradable item that draws its level as rows of available and purchased
 * markers plus a selection ring. Assigning Item redraws the markers while the object is active and
 * calls MakeUnbuyable at max level. Inventory updates reassign Item to redraw it, and a short tap
 * selects the item in the store and moves the ring.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStoreUpgradeItem : UIStoreItem {

    public List<GameObject> availableUpgrades;
    public List<GameObject> purchasedUpgrades;
    public GameObject board;
    public GameObject selectionRing;
    
    private UpgradableItem upgradableItem;
    
    public override Item Item
    {
        get
        {
            return base.Item;
        }
        set
        {
            // A null assignment is ignored, leaving the previous item and graphics in place.
            if (value == null)
            {
                return;
            }

            base.Item = value;
            upgradableItem = (UpgradableItem)value;

            // While the object is inactive, only the item is stored, and OnEnable redraws the
            // level markers once it is shown.
            if (!gameObject.active)
            {
                return;
            }

            SetUpgradeLevel();

            if (upgradableItem.Level == upgradableItem.MaxLevel)
            {
                MakeUnbuyable();
            }
        }
    }

    public UpgradableItem UpgradableItem
    {
        get
        {
            return upgradableItem;
        }
    }
    
    protected override void Awake()
    {
        base.Awake();
        // Removed again in OnDestroy, so the static event stops calling this item once it is
        // destroyed.
        Inventory.OnItemsUpdated += OnItemsUpdated;
        
    }

    private void OnDestroy()
    {
        Inventory.OnItemsUpdated -= OnItemsUpdated;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        SetUpgradeLevel();
    }

    //when touched the item
    protected override void OnPress(bool pressed)
    {

        if (pressed)
        {
            startTouchPos = Input.mousePosition;
        }
        else
        {
            // Screen.width is an int, so this is integer division: a 1080-pixel screen gives a
            // 54-pixel box, and a release outside it counts as a drag and is ignored.
            float width = Screen.width / 20;
            Vector2 up = Input.mousePosition;
            if (up.x > startTouchPos.x + width || up.x < startTouchPos.x - width || up.y > startTouchPos.y + width || up.y < startTouchPos.y - width)
            {
                return;
            }

            _store.SelectUpgradable((UpgradableItem)item);

            // The index is clamped so a maxed item, say Level 3 of MaxLevel 3, puts the ring on
            // slot 2 rather than past the list.
            int index = Mathf.Min(upgradableItem.Level, (upgradableItem.MaxLevel - 1));
            selectionRing.transform.position = purchasedUpgrades[index].transform.position;
            selectionRing.SetActiveRecursively(true);
        }
        
    }

    //when a new item is purchased, update the graphics
    private void OnItemsUpdated()
    {
        // Reassigning the same item reruns the setter, which redraws from the updated level.
        this.Item = this.Item;
    }

    public void UnselectItem()
    {
        selectionRing.SetActiveRecursively(false);
    }
    
    public void ResetItem()
    {
        //reset graphics
        Item = Item;

        int index = Mathf.Min(upgradableItem.Level, (upgradableItem.MaxLevel - 1));
        selectionRing.transform.position = purchasedUpgrades[index].transform.position;

        if (upgradableItem.Level != upgradableItem.MaxLevel)
        {
            foreach (GameObject inactiveObject in activeObjectsWhenUnbuyable)
            {
                inactiveObject.SetActiveRecursively(false);
            }
        }
        else
        {
            foreach (GameObject inactiveObject in objectsToMakeUnbuyable)
            {
                inactiveObject.SetActiveRecursively(false);
            }
        }
    }

    private void SetUpgradeLevel()
    {
        // For example, at Level 2 availableUpgrades 0 to 2 and purchasedUpgrades 0 and 1 are
        // shown, and the rest are hidden.
        for (int i = 0; i < availableUpgrades.Count; i++)
        {
            availableUpgrades[i].SetActiveRecursively(i <= upgradableItem.Level); //turn on all levels from 0 to currentLevel
        }

        for (int i = 0; i < purchasedUpgrades.Count; i++)
        {
            purchasedUpgrades[i].SetActiveRecursively(i < upgradableItem.Level); //turn on all levels below currentLevel
        }
    }
}
