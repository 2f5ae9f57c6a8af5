/*
 * Builds the collectables screen: one item per collectable, each placed in the list whose Category
 * matches the collectable's Type. Awake subscribes to every tab view's OnTabOpened and OnDestroy
 * unsubscribes. Opening a tab sets the heading and repositions the list with the same title.
 * Opening the screen selects the "Facts" tab and hides the fact pop-up; ShowFact reopens it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UICollectableScreen : UIScreen
{
	public UILabel tabLabel;
	public UITabBar tabBar;
    public UICollectablePopUp popUp;
    public List<UICollectableList> collectableLists;

    /// <summary>
    /// Item objects created by CreateItem, kept so Clear can destroy them before a repopulate.
    /// </summary>
    private List<GameObject> items;

    void Awake()
    {
        items = new List<GameObject>();
    	tabBar.tabs.ForEach(delegate(UITabBar.Tab t) {
    		t.view.OnTabOpened += OnTabOpened;
    	});
    }
    
    void OnDestroy()
    {
    	tabBar.tabs.ForEach(delegate(UITabBar.Tab t) {
    		t.view.OnTabOpened -= OnTabOpened;
    	});
    }

    void Start()
    {
        Populate();
    }

    private void OnTabOpened(UITab tab)
    {
    	tabLabel.text = tab.Title;
    	// Matches by title. A tab with no list of the same title leaves list null.
    	UICollectableList list = collectableLists.Find(delegate(UICollectableList cl){
    		return cl.Title == tab.Title;
    	});
    	list.Reposition();
    }
    
    public override void Open()
    {
    	base.Open();
    	tabBar.OpenTab("Facts");
    	popUp.Hide();
    }

    /// <summary>
    /// Ignores a missing collectable, so a click never opens an empty pop-up.
    /// </summary>
    public void ShowFact(FactCollectable collectable)
    {
        if (!collectable)
        {
            return;
        }

        popUp.Open(collectable);
    }

    private void Clear()
    {
        foreach (GameObject item in items)
        {
            Spawner.Destroy(item);
        }

        items.Clear();
    }

    private void Populate()
    {
        Clear();

        List<Collectable> coll = CollectableManager.AllCollectables;
        // Reverses the returned list in place, so items are created last-first.
        coll.Reverse();

        foreach (Collectable collectable in coll)
        {
        	CreateItem(collectable);
        }
        // Repositions every list once, after all items exist, rather than once per item.
        collectableLists.ForEach(delegate(UICollectableList cl) {
        	cl.Reposition();
        });
    }

    private void CreateItem(Collectable collectable)
    {
        // Every collectable Type needs a list with that Category; otherwise Find returns null.
        GameObject gobj = collectableLists.Find(delegate(UICollectableList cl){
        	return cl.Category == collectable.Type;
        }).CreateItem(collectable.Completed);
        UICollectable uicollectable = gobj.GetComponent<UICollectable>();
        
        uicollectable.Manager = this;
        uicollectable.Collectable = collectable;
        // New items start inactive.
        gobj.SetActiveRecursively(false);
                
        items.Add(gobj);
    }
}
