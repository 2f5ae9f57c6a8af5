/*
 * Tracks which world the run is in and how much distance remains before a world portal is due. On
 * load it shuffles the available worlds into a fixed cycle that starts at Forest. ChangeWorldTo
 * steps to the next world in that cycle, swaps the ground prefabs and raises OnWorldChangeBegin.
 * Distance updates from the player count down toward a portal, and NumBlocksChanging reaching zero
 * raises OnWorldChangeEnd.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WorldsManager : MonoBehaviour
{
	public enum ElementType
	{
		Element0,
		Element1,
		Element2,
		Element3,
		Element4,
		Element5,
		Element6,
		Element7,
		Element8,
		Honey,
		Honeycomb,
		Collectible,
		WorldPortal,
		HivePortal,
		/// <summary>
		/// size ends the list, so its value, 14, equals the number of members before it.
		/// </summary>
		size
	}
	
	public enum Worlds
	{
		Forest,
		Thekla,
		Pond
	}
	
	[Serializable]
	public class Settings
	{
		public List<GameObject> grounds;
	}
	
	[Serializable]
	public class Config : WorldObjectsTemplate<Settings>
	{
	}
	
	public event Action<Worlds> OnWorldChangeBegin;
	public event Action OnWorldChangeEnd;
	
	public Config config;
	
	public List<GameObject> elements;
	
	private int currentDistance;
	private bool mustSpawnPortal;
	private Worlds currentWorld;		
	private Worlds previousWorld;
	bool initialized;
	private List<GameObject> currentGrounds;
	private bool worldJustChanged;
	private List<Worlds> worldsToSort = new List<Worlds>();
	private List<Worlds> sortedWorlds = new List<Worlds>();
	private int currentWorldIndex;
	private int numBlocksChanging;
	private float startChangeWorldTime;
	
	public int worldPortalInterval = 500;
	private int distanceToPortal = 500;
	
	public Worlds CurrentWorld
	{
		get
		{
			return currentWorld;
		}
	}
	
	public Worlds PreviousWorld
	{
		get
		{
			return previousWorld;
		}
	}
	
	public List<GameObject> Elements
	{
		get
		{
			return elements;
		}
	}
	
	public List<GameObject> Grounds
	{
		get
		{
			return currentGrounds;
		}
	}
	
	public bool MustSpawnPortal
	{
		get
		{
			return mustSpawnPortal;
		}
		set
		{
			mustSpawnPortal = value;
			// Setting the flag to either value restarts the countdown at worldPortalInterval.
			distanceToPortal = worldPortalInterval;
		}
	}
	
	private int DistanceToPortal
	{
		get
		{
			return distanceToPortal;
		}
		set
		{
			distanceToPortal = value;
			// For example, with an interval of 500, distances of 480 and then 510 leave 20 and
			// then -10, which raises the flag.
			if(distanceToPortal <= 0)
				mustSpawnPortal = true;
		}
	}
	
	public int NumBlocksChanging
	{
		get
		{
			return numBlocksChanging;
		}
		set
		{
			numBlocksChanging = value;
			// Only an assignment through this property fires the end event. ChangeWorldTo resets
			// the field directly, so its reset does not fire it.
			if(numBlocksChanging == 0)
			{
				float changeTime = Time.timeSinceLevelLoad - startChangeWorldTime;
				Debug.Log("End of Changing: " + changeTime);
				if(OnWorldChangeEnd != null)
					OnWorldChangeEnd();
			}
		}
	}
	
	void Awake()
	{
		GameCycle.OnGameLoaded += OnGameLoaded;
		GameManager.Player.DistanceMonitor.OnDistanceUpdated += OnDistanceUpdated;
	}
	
	void OnDestroy()
	{
		GameCycle.OnGameLoaded -= OnGameLoaded;
		if(GameManager.Player != null)
			GameManager.Player.DistanceMonitor.OnDistanceUpdated -= OnDistanceUpdated;
	}
	
	void Initialize()
	{
		InitWorld();
		
		worldJustChanged = false;
		numBlocksChanging = 0;
		
		initialized = true;
	}
	
	void OnGameLoaded()
	{
		initialized = false;
		Initialize();
		// These fields are written directly, so the load does not go through the portal setters.
		distanceToPortal = worldPortalInterval;
		currentDistance = 0;
		mustSpawnPortal = false;
	}
	
	void OnDistanceUpdated (int newDistance)
	{
		// Only the change since the last update is subtracted, so the countdown follows distance
		// travelled. currentDistance restarts at 0 on load.
		int deltaDistance = newDistance - currentDistance;
		
		DistanceToPortal -= deltaDistance;
		
		currentDistance = newDistance;
	}
	
	public void InitWorld()
	{
		worldsToSort.Clear();
		worldsToSort.Add(Worlds.Forest);
		worldsToSort.Add(Worlds.Pond);
		// Thekla joins the cycle only when its inventory item has been purchased.
		PermanentItem theklaItem = (PermanentItem)Inventory.GetItem("thekla");
		if(theklaItem != null && theklaItem.Purchased)
		{
			Debug.Log("theklaItem");
			worldsToSort.Add(Worlds.Thekla);
		}
		int randomWorld = UnityEngine.Random.Range(0, worldsToSort.Count);
		sortedWorlds.Clear();
		while(worldsToSort.Count > 0)
		{
			sortedWorlds.Add(worldsToSort[randomWorld]);
			worldsToSort.RemoveAt(randomWorld);
			randomWorld = UnityEngine.Random.Range(0, worldsToSort.Count);
			// Forest is always in the list, so its slot is always recorded and the run starts in
			// Forest. For example, picks of Pond, Forest, Thekla give index 1, and later changes
			// go to Thekla and then Pond.
			if(sortedWorlds[sortedWorlds.Count - 1] == Worlds.Forest)
				currentWorldIndex = sortedWorlds.Count - 1;
		}
				
		currentWorld = sortedWorlds[currentWorldIndex];
		previousWorld = currentWorld;
		currentGrounds = config.GetSettings(currentWorld).grounds;
	}
	
	public void ChangeWorldTo ()
	{
		if(worldJustChanged)
			return;
		startChangeWorldTime = Time.timeSinceLevelLoad;
		numBlocksChanging = 0;
		// The index wraps around the shuffled order; with three worlds, index 2 goes back to 0.
		currentWorldIndex = (currentWorldIndex + 1) % sortedWorlds.Count;
		previousWorld = currentWorld;
		currentWorld = sortedWorlds[currentWorldIndex];
		currentGrounds = config.GetSettings(currentWorld).grounds;
		if(initialized && OnWorldChangeBegin != null)
			OnWorldChangeBegin(currentWorld);
		
		worldJustChanged = true;
		// worldJustChanged blocks further changes for two seconds, until the coroutine clears it.
		StartCoroutine(CanChangeWorldAgain());
	}
	
	System.Collections.IEnumerator CanChangeWorldAgain()
	{
		yield return new WaitForSeconds(2);
		
		worldJustChanged = false;
	}
}
