using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static object pool: hands out instances of a prefab and takes them back deactivated.
/// </summary>
public static class Spawner
{
	private static Dictionary<GameObject, List<GameObject>> free = new Dictionary<GameObject, List<GameObject>>();
	private static Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

	// Reuses a pooled instance or makes a new one, enabled once and disabled again before it is
	// handed out active at the position. An empty pool always makes one, whatever createOnDemand
	// says: every caller uses the result.
	public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, bool createOnDemand)
	{
		List<GameObject> pool = Pool(prefab);
		GameObject instance;
		if (pool.Count > 0)
		{
			instance = pool[pool.Count - 1];
			pool.RemoveAt(pool.Count - 1);
		}
		else
		{
			instance = (GameObject)Object.Instantiate(prefab);
			if (!instance.active)
				instance.SetActive(true);
			instance.SetActive(false);
			prefabOf[instance] = prefab;
		}
		instance.transform.position = position;
		instance.transform.rotation = rotation;
		instance.SetActive(true);
		return instance;
	}

	// Returns an instance to its pool, detached and deactivated; null is ignored, objects the pool
	// did not make are destroyed.
	public static void Destroy(GameObject instance)
	{
		if (instance == null)
			return;
		GameObject prefab;
		if (!prefabOf.TryGetValue(instance, out prefab))
		{
			Object.Destroy(instance);
			return;
		}
		List<GameObject> pool = Pool(prefab);
		if (pool.Contains(instance))
			return;
		instance.transform.parent = null;
		instance.SetActive(false);
		pool.Add(instance);
	}

	// Destroys the pooled instances and the in-use ones at the scene root (the last run's blocks,
	// with everything spawned under them) at once, so the old track fires no triggers in the new
	// run; in-use ones parented elsewhere stay.
	public static void Clean()
	{
		Dictionary<GameObject, GameObject> kept = new Dictionary<GameObject, GameObject>();
		foreach (KeyValuePair<GameObject, GameObject> entry in new List<KeyValuePair<GameObject, GameObject>>(prefabOf))
		{
			if (entry.Key == null)
				continue;
			if (entry.Key.transform.parent == null)
				Object.DestroyImmediate(entry.Key);
			else
				kept[entry.Key] = entry.Value;
		}
		prefabOf = kept;
		free.Clear();
	}

	private static List<GameObject> Pool(GameObject prefab)
	{
		List<GameObject> pool;
		if (!free.TryGetValue(prefab, out pool))
		{
			pool = new List<GameObject>();
			free[prefab] = pool;
		}
		return pool;
	}
}
