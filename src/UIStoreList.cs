/*
 * Store list for one item category, where each CreateItem instantiates the next prefab in turn and
 * passes it to the base Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStoreList : UIList {
    public Item.Category category;
    public List<GameObject> prefabs;
    private int count = 0;

    public Item.Category Category
    {
        get
        {
            return category;
        }
    }

    public GameObject CreateItem()
    {
        GameObject newItem = (GameObject)Object.Instantiate(GetPrefab(), Vector2.zero, Quaternion.identity);
        Init(newItem);
        return newItem;
    }

    protected GameObject GetPrefab()
    {
        // With three prefabs, calls return prefabs 0, 1, 2, 0 and so on; an empty list makes the
        // modulo throw.
        return prefabs[count++ % prefabs.Count];
    }
}
