/*
 * Acts as the scene-wide hub that exposes the player, the managers and the per-run values through
 * static properties. Each property finds the single GameManager on first use. When no instance
 * exists, each getter falls back to a neutral value: null, 0, -1, an empty list or accelerometer
 * mode. Run values are refreshed from Profile and MissionManager whenever a game loads or the menu
 * opens. Honey is copied from the player on death, and the current collectible follows
 * CollectiblesManager events. Control mode and GUI touch blocking are changed through static
 * methods that write to the instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
	private static GameManager _instance;
	public Player player;
	public BlockManager blockManager;
	public WorldsManager worldManager;
	public LevelManager levelManager;
	public FadeManager fadeManager;
	public ConsumablesManager consumablesManager;
	public CollectiblesManager collectiblesManager;
	
	public UICamera guiCamera;
	
	public GameControlMode controlMode = GameControlMode.AccelerometerMode;
	
	private int score;
	private int honey;
	private int currentCollectible;
	private List<Mission> missions;
	private PermanentItem doubleHoney;
	
	private int bestRun;
	
	public static System.Action<GameControlMode> OnSwitchControlMode;
	
	public float invincibleTimeOnHitWorldPortal = 5;
	
	/// <summary>
	/// The instance is found with FindObjectOfType on first use and then cached. After the object
	/// is destroyed, Unity's null comparison treats the cache as null, so the next access searches
	/// the scene again.
	/// </summary>
	private static GameManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = (GameManager)FindObjectOfType(typeof(GameManager));
			
			return _instance;
		}
	}
	
	public static Player Player
	{
		get
		{
			return Instance == null ? null : Instance.player;
		}
	}
	
	public static BlockManager BlockManager
	{
		get
		{
			return Instance == null ? null : Instance.blockManager;
		}
	}
	
	public static WorldsManager WorldsManager
	{
		get
		{
			return Instance == null ? null : Instance.worldManager;
		}
	}
	
	public static LevelManager LevelManager
	{
		get
		{
			return Instance == null ? null : Instance.levelManager;
		}
	}
	
	public static FadeManager FadeManager
	{
		get
		{
			return Instance == null ? null : Instance.fadeManager;
		}
	}
	
	public static ConsumablesManager ConsumablesManager
	{
		get
		{
			return Instance == null ? null : Instance.consumablesManager;
		}
	}
	
	public static CollectiblesManager CollectiblesManager
	{
		get
		{
			return Instance == null ? null : Instance.collectiblesManager;
		}
	}
	
	public static int Score
	{
		get
		{
			return Instance == null ? 0 : Instance.score;
		}
	}
	
	public static int Honey
	{
		get
		{
			return Instance == null ? 0 : Instance.honey;
		}
		set
		{
			if(Instance == null)
				return;
			Instance.honey = value;
		}
	}
	
	public static int CurrentCollectible
	{
		get
		{
			return Instance == null ? -1 : Instance.currentCollectible;
		}
		set
		{
			if(Instance == null)
				return;
			Instance.currentCollectible = value;
		}
	}
	
	public static List<Mission> Missions
	{
		get
		{
			// Without an instance, every call returns a new empty list, so anything added to it is
			// not kept.
			return Instance == null ? new List<Mission>() : Instance.missions;
		}
	}
	
	public static int BestRun
	{
		get
		{
			return Instance == null ? 0 : Instance.bestRun;
		}
	}
	
	public static bool BlockedInput
	{
		get
		{
			// Input counts as blocked while the GUI camera has touch turned off, which is what
			// BlockGUICamera(true) sets.
			return Instance == null ? false : !Instance.guiCamera.useTouch;
		}
	}
	
	public static GameControlMode ControlMode
	{
		get
		{
			if(Instance == null)
				return GameControlMode.AccelerometerMode;
			
			return Instance.controlMode;
		}
	}
	
	public static float InvincibleTimeOnHitWorldPortal
	{
		get
		{
			return Instance == null ? 0 : Instance.invincibleTimeOnHitWorldPortal;
		}
	}
	
	void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		doubleHoney = (PermanentItem)Inventory.GetItem("doubleHoney");
		
		// State is filled here once, before the GameCycle subscriptions are added, so the values
		// are valid before the first load event arrives.
		OnGameLoaded();
		
		GameCycle.OnPlayerDeath += OnPlayerDeath;
		GameCycle.OnGameLoaded += OnGameLoaded;
		GameCycle.OnMenuCalled += OnMenuCalled;
		
		CollectiblesManager.OnGotCollectible += OnGotCollectible;
	}
	
	void Start()
	{
		// Start runs after every Awake, so the mode saved in the profile replaces the default set
		// on the component.
		controlMode = Profile.ControlMode;
	}
	
	void OnDestroy()
	{
		GameCycle.OnPlayerDeath -= OnPlayerDeath;
		GameCycle.OnGameLoaded -= OnGameLoaded;
		GameCycle.OnMenuCalled -= OnMenuCalled;
		
		CollectiblesManager.OnGotCollectible -= OnGotCollectible;
	}
	
	private void OnGameLoaded()
	{
		honey = 0;
		currentCollectible = Profile.CurrentCollectible;
		missions = MissionManager.ActiveMissions;
		bestRun = Profile.BestRun;
	}
	
	private void OnMenuCalled()
	{
		honey = 0;
		currentCollectible = Profile.CurrentCollectible;
		missions = MissionManager.ActiveMissions;
		bestRun = Profile.BestRun;
	}
	
	private void OnPlayerDeath()
	{
		// At death, the run's honey is read from the player's monitor. It stays until the next
		// load or menu call resets it to 0.
		honey = Player.HoneyMonitor.CollectedHoney;
	}
	
	private void OnGotCollectible(int collectible)
	{
		CurrentCollectible = collectible;
	}
	
	public static bool PurchaseDoubleHoney()
	{
		// This only checks ownership: it returns true when the item looked up in Awake exists and
		// is marked purchased.
		return Instance.doubleHoney != null && Instance.doubleHoney.Purchased;
	}
	
	public static void SwitchControlMode (GameControlMode controlMode)
	{
		Instance.controlMode = controlMode;
		if(OnSwitchControlMode != null)
			OnSwitchControlMode(Instance.controlMode);
	}
	
	public static void BlockGUICamera(bool block)
	{
		if(Instance.guiCamera == null)
			return;
		Instance.guiCamera.useTouch = !block;
	}
}
