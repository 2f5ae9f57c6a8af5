/*
 * Owns every Collectable below this object, indexes them by ID, restores saved state on Awake and
 * writes it back when a game finishes or unloads. Collectables stay disabled until GameCycle
 * reports a loaded game. It also passes completion and near-completion reports from collectables
 * on to static subscribers. The nested Data class is the persisted XML form, built on
 * PersistentData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

public class CollectableManager : MonoBehaviour {
	public bool load = true;
	
	private Dictionary<string, Collectable> collectableDictionary;
	private List<Collectable> allCollectables;
	private static CollectableManager _instance;

	public static event Action<Collectable, int> OnCollectableAlmostCompleted;
	
	public static event Action<Collectable> OnCollectableCompleted;

	public static List<Collectable> AllCollectables
	{
		get
		{
			if (Instance == null)
			{
				return new List<Collectable>();
			}
			return Instance.allCollectables;
		}
	}

	private static CollectableManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (CollectableManager)FindObjectOfType(typeof(CollectableManager));
			}
			return _instance;
		}
	}
	
	void Awake()
	{
		_instance = this;
		// Collectables are switched off at once so none tracks progress before a game loads.
		allCollectables = GetComponentsInChildren<Collectable>().ToList();
		allCollectables.ForEach(c => c.enabled = false);
		// ToDictionary throws if two children share an ID or one has a null ID, so IDs must be
		// unique and set.
		collectableDictionary = allCollectables.ToDictionary(collectable => collectable.ID);
		// Load runs after the dictionary exists, because it looks up children by ID.
		Load(); 
		GameCycle.OnGameLoaded += OnGameLoaded;
		GameCycle.OnGameFinished += OnGameFinished;
		GameCycle.OnGameUnloaded += OnGameUnloaded;
	}
	
	/// <summary>
	/// The GameCycle events are static, so unsubscribing here stops calls into a destroyed manager.
	/// </summary>
	void OnDestroy()
	{
		GameCycle.OnGameLoaded -= OnGameLoaded;
		GameCycle.OnGameFinished -= OnGameFinished;
		GameCycle.OnGameUnloaded -= OnGameUnloaded;
	}
	
	public static List<Collectable> Collectables(Collectable.Category type)
	{
		if (Instance == null)
		{
			return new List<Collectable>();
		}
		return Instance.allCollectables.FindAll(c => c.Type == type);
	}

	public static void OnCompleted(Collectable collectable)
	{
		if (Instance == null)
			return;

		if(OnCollectableCompleted != null)
			OnCollectableCompleted(collectable);
	}

	public static void OnAlmostCompleted(Collectable collectable, int remaining)
	{
		if (Instance == null)
			return;

		if(OnCollectableAlmostCompleted != null)
			OnCollectableAlmostCompleted(collectable, remaining);
	}

	private void OnGameFinished()
	{
		Save();
	}

	private void OnGameLoaded()
	{
		Debug.Log("[CollectableManager] OnGameLoaded");
		foreach (Collectable c in allCollectables)
		{
			c.enabled = true;
		}
	}

	/// <summary>
	/// The check on each collectable skips components already destroyed during teardown, and the
	/// state is then saved.
	/// </summary>
	private void OnGameUnloaded()
	{
		foreach (Collectable c in allCollectables)
		{
			if (c)
			{
				c.enabled = false;
			}
		}
		Save();
	}
	
	private void Load()
	{
		// When load is off, collectables keep their values from the scene.
		if (!load)
		{
			return;
		}
		// A saved id with no matching child is skipped.
		List<Collectable.Data> collectables = Data.Load().collectables;
		foreach (Collectable.Data collectable in collectables)
		{
			Collectable child;
			if (collectableDictionary.TryGetValue(collectable.ID, out child))
			{
				child.Restore(collectable);
			}
		}
	}
	
	/// <summary>
	/// Writes one entry for each collectable in the dictionary through Data.Save.
	/// </summary>
	public void Save()
	{
		List<Collectable.Data> collectables = new List<Collectable.Data>();
		foreach (Collectable collectable in collectableDictionary.Values)
		{
			collectables.Add(collectable.Save());
		}
        Data.Save(collectables); 
	}
	
	public void Clear()
	{
        Data.Clear();
	}

    /// <summary>
    /// Builds four category groups of five children each, 20 in total, with ids such as
    /// "Wallpaper1" to "Wallpaper5". Each child gets the component type named category +
    /// "Collectable" and a child "Handler" object linked both ways.
    /// </summary>
    private void CreateObjects()
    {
        int collectablesCount = 5;
        foreach(string category in new List<string> { "Wallpaper", "Soundtrack", "Fact", "Picture"})
        {
            GameObject go = new GameObject(category);
            go.transform.parent = this.transform;

            for (int i = 1; i < collectablesCount + 1; i++)
            {
                GameObject childgo = new GameObject(category + i.ToString());
                childgo.transform.parent = go.transform;
                Collectable c = (Collectable)childgo.AddComponent(category + "Collectable");
                c.id = category + i.ToString();
                c.title = category + i.ToString();
                c.description = category + i.ToString();
                c.icon = category;

                GameObject hgo = new GameObject("Handler");
                hgo.transform.parent = childgo.transform;
                CollectableHandler ch = hgo.AddComponent<CollectableHandler>();
                c.handler = ch;
                ch.collectable = c;
            }
        }

    }

    public class Data : PersistentData
    {
        private static string fileName = "Collectables.xml";
        public List<Collectable.Data> collectables;

        public Data() : base(fileName)
        {
            collectables = new List<Collectable.Data>();
        }

        public Data(List<Collectable.Data> collectables) : base(fileName)
        {
            this.collectables = collectables;
        }

        /// <summary>
        /// A failed or empty read returns an empty Data, so callers get a list they can iterate.
        /// </summary>
        public static Data Load()
        {
            Data data = (Data)new Data().ReadXML();
            if (data == null)
            {
                return new Data();
            }
            return data;
        }

        public static void Save(List<Collectable.Data> collectables)
        {
            new Data(collectables).WriteXML();
        }

        public static void Clear()
        {
            new Data().DeleteXML();
        }
    }
}
