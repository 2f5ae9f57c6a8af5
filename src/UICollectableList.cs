/*
 * Spawns list items for a collectable category. It chooses the acquired or available prefab by
 * completion state and passes each new item through the list's Init.
 */
using UnityEngine;

public class UICollectableList : UIList
{
	public Collectable.Category category;
	public GameObject acquiredPrefab;
	public GameObject availablePrefab;

	public Collectable.Category Category
	{
		get
		{
			return category;
		}
	}

	public GameObject CreateItem(bool completed)
    {
        GameObject item = Spawner.Spawn(GetPrefab(completed), Vector2.zero, Quaternion.identity, false);
        Init(item);
        return item;
    }

    protected GameObject GetPrefab(bool completed)
    {
        return completed ? acquiredPrefab : availablePrefab;
    }
}
