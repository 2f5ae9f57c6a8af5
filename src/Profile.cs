/*
 * Keeps the saved profile in one scene instance and exposes it through static properties. When no
 * instance is found, the getters return fallbacks and the setters do nothing. `Awake` reads the
 * fields from `Profile.xml` through the nested `Data` when `load` is set. `Save` writes them back
 * from four setters and at game end, which also updates the best run, reports it to the
 * leaderboard and stores the selected character.
 */
using System;
using UnityEngine;

///<summary>
///Search and manipulate data files.
///</summary>
public class Profile : MonoBehaviour {
	
	public static event Action<int> OnNewBestRun;
	
	/// <summary>
	/// When this is false, the file is not read. The fields keep their zero-valued defaults, which
	/// differ from `Data`'s defaults; for example, `currentCollectible` stays 0 instead of -1.
	/// </summary>
	public bool load;

	private GameControlMode controlMode;
	private bool canShowControlSelection;
	private bool shoppingTip;
	private bool pickUpRose;
	private bool seeStoryEnd;
	private bool seeStoryInit;
	private bool firstInAppPurchase;
	private int numberOfRaces;
	private int bestRun;
	private int currentCollectible;
	private bool easyMode;
	private PlayerSelection.Player selectedPlayer;
	
	/// <summary>
	/// `ControlMode`, `CanShowControlSelection`, `SeeStoryInit` and `SeeStoryEnd` save immediately.
	/// The other setters only change memory until the next `Save`.
	/// </summary>
	public static GameControlMode ControlMode {
		get { return Instance == null ? GameControlMode.AccelerometerMode : Instance.controlMode; }
		set {
			if(Instance == null)
				return;
			Instance.controlMode = value;
			Instance.Save();
		} 
	}
	
	public static bool CanShowControlSelection {
		get { return Instance == null ? false : Instance.canShowControlSelection; }
		set {
			if(Instance == null)
				return;
			Instance.canShowControlSelection = value;
			Instance.Save();
		} 
	}
	
	public static bool ShoppingTip {
		get { return Instance == null ? false : Instance.shoppingTip; }
		set {
			if(Instance == null)
				return;
			Instance.shoppingTip = value;
		} 
	}
	
	public static bool PickUpRose {
		// The fallback of true matches the default in `Data`.
		get { return Instance == null ? true : Instance.pickUpRose; }
		set {
			if(Instance == null)
				return;
			Instance.pickUpRose = value;
		} 
	}
	
	/// <summary>
	/// The setter accepts any different value, lower ones included. `OnNewBestRun` receives the new
	/// value and does not fire when the value is repeated.
	/// </summary>
	public static int BestRun {
		get { return Instance == null ? 0 : Instance.bestRun; }
		set {
			if(Instance == null)
				return;
			if(Instance.bestRun == value)
				return;
			Instance.bestRun = value;
			if(OnNewBestRun != null)
				OnNewBestRun(Instance.bestRun);
		} 
	}
	
	public static int CurrentCollectible {
		// -1 is the same "none" value that `Data` uses by default.
		get { return Instance == null ? -1 : Instance.currentCollectible; }
		set {
			if(Instance == null)
				return;
			Instance.currentCollectible = value;
		} 
	}
	
	public static bool EasyMode {
		get { return Instance == null ? false : Instance.easyMode; }
		set {
			if(Instance == null)
				return;
			Instance.easyMode = value;
		} 
	}
	
	public static PlayerSelection.Player SelectedPlayer {
		get { return Instance == null ? PlayerSelection.Player.Maya : Instance.selectedPlayer; }
		set {
			if(Instance) { 
				Instance.selectedPlayer = value;
			}
		} 
	}
	
	public static int NumberOfRaces {
		get { return Instance == null ? 0 : Instance.numberOfRaces; }
		set {
			if(Instance) { 
				Instance.numberOfRaces = value;
			}
		} 
	}
	
	public static bool FirstInAppPurchase {
		get { return Instance == null ? false : Instance.firstInAppPurchase; }
		set {
			if(Instance) {
				Instance.firstInAppPurchase = value;
			}
		}
	}
	
	public static bool SeeStoryInit {
		get { return Instance == null ? false : Instance.seeStoryInit; }
		set {
			if(Instance) {
				Instance.seeStoryInit = value;
				Instance.Save();
			}
		}
	}
	
	public static bool SeeStoryEnd {
		get { return Instance == null ? false : Instance.seeStoryEnd; }
		set {
			if(Instance) {
				Instance.seeStoryEnd = value;
				Instance.Save();
			}
		}
	}
	
	private static Profile _instance;
	/// <summary>
	/// The lookup is lazy and is retried on every access while no `Profile` exists.
	/// </summary>
	private static Profile Instance {
		get {
			if(_instance == null)
				_instance = (Profile)FindObjectOfType(typeof(Profile));
			
			return _instance;
		}
	}
	
	private void Awake () {
		GameCycle.OnGameFinished += this.OnGameFinished;
		this.Load();
	}
	
	private void OnDestroy () {
		GameCycle.OnGameFinished -= this.OnGameFinished;
	}
	
	/// <summary>
	/// With a best of 500, a run of 620 sets `BestRun` to 620, fires `OnNewBestRun` and reports
	/// 620. A run of 400 changes nothing. The character is stored and saved either way.
	/// </summary>
	private void OnGameFinished () {
		int distance = GameManager.Player.DistanceMonitor.Distance;
		if (distance > this.bestRun)
		{
			BestRun = distance;
			Leaderboard.ReportScore("leaderboard_leaderboard_maya", BestRun);
		}
		// `PlayerSelection.OnEnable` reads this value back on the next load.
		this.selectedPlayer = PlayerSelection.PlayerSelected;
		this.Save();
	}
	
	private void Load () {
		if(!this.load)
			return;
		
		Data data = Data.Load();
		
		this.controlMode = data.ControlMode;
		this.canShowControlSelection = data.CanShowControlSelection;
		this.shoppingTip = data.ShoppingTip;
		this.pickUpRose = data.PickUpRose;
		this.seeStoryEnd = data.SeeStoryEnd;
		this.seeStoryInit = data.SeeStoryInit;
		this.firstInAppPurchase = data.FirstInAppPurchase;
		this.numberOfRaces = data.NumberOfRaces;
		this.bestRun = data.BestRun;
		this.currentCollectible = data.CurrentCollectible;
		this.easyMode = data.EasyMode;
		// The character is stored as an int and cast back using the declaration order: 0 is Maya
		// and 1 is Willy.
		this.selectedPlayer = (PlayerSelection.Player)data.SelectedPlayer;
	}
	
	/// <summary>
	/// All twelve fields are written together in one `Data` each time.
	/// </summary>
	public void Save () {
		Data.Save(this.controlMode,
				  this.canShowControlSelection,
				  this.shoppingTip,
				  this.pickUpRose,
				  this.seeStoryEnd,
				  this.seeStoryInit,
				  this.firstInAppPurchase,
				  this.numberOfRaces,
				  this.bestRun,
				  this.currentCollectible,
				  this.easyMode,
				  (int)this.selectedPlayer);
	}
	
	/// <summary>
	/// Only the stored file is deleted. The in-memory fields keep their values until the next
	/// `Save` writes them again.
	/// </summary>
	public void Clear () {
		Data.Clear();
	}
	
	///<summary>
	///File to manipulate the game data.
	///</summary>
	public class Data : PersistentData {
		private GameControlMode controlMode;
		private bool canShowControlSelection;
		private bool shoppingTip;
		private bool pickUpRose;
		private bool seeStoryEnd;
		private bool seeStoryInit;
		private bool firstInAppPurchase;
		private int numberOfRaces;
		private int bestRun;
		private int currentCollectible;
		private bool easyMode;
		private int selectedPlayer;
		
		/// <summary>
		/// Every `Data` passes this name to its base, so all instances read, write and delete the
		/// same file.
		/// </summary>
		private static string fileName = "Profile.xml";
		
		public static Data Load () {
			// A null read falls back to a fresh `Data` with default values.
			Data data = (Data)new Data().ReadXML();
			
			if(data == null)
				return new Data();
			
			return data;
		}
				
		public static void Save (GameControlMode controlMode,
						  bool canShowControlSelection,
						  bool shoppingTip,
						  bool pickUpRose,
						  bool seeStoryEnd,
						  bool seeStoryInit,
						  bool firstInAppPurchase,
						  int numberOfRaces,
						  int bestRun,
						  int currentCollectible,
						  bool easyMode,
						  int selectedPlayer) {
			// The arguments must follow the constructor's parameter order. Many neighbouring
			// parameters are bools, so a swap still compiles.
			new Data(	controlMode,
						canShowControlSelection,
						shoppingTip,
						pickUpRose,
						seeStoryEnd,
						seeStoryInit,
						firstInAppPurchase,
						numberOfRaces,
						bestRun,
						currentCollectible,
						easyMode,
						selectedPlayer)
					.WriteXML();
		}
		
		public static void Clear () {
			new Data().DeleteXML();
		}
		
		/// <summary>
		/// These are the defaults for a new profile: accelerometer control, the control selection
		/// shown, rose pickup on, the first-purchase flag set, no collectible (-1) and Maya.
		/// </summary>
		public Data() : base(fileName) {
			this.controlMode = GameControlMode.AccelerometerMode;
			this.canShowControlSelection = true;
			this.shoppingTip = false;
			this.pickUpRose = true;
			this.seeStoryEnd = false;
			this.seeStoryInit = false;
			this.firstInAppPurchase = true;
			this.numberOfRaces = 0;
			this.bestRun = 0;
			this.currentCollectible = -1;
			this.easyMode = false;
			this.selectedPlayer = 0; // Maya
		}
		
		public Data(GameControlMode controlMode,
					bool canShowControlSelection,
					bool shoppingTip,
					bool pickUpRose,
					bool seeStoryEnd,
					bool seeStoryInit,
					bool firstInAppPurchase,
					int numberOfRaces,
					int bestRun,
					int currentCollectible,
					bool easyMode,
					int selectedPlayer) : base(fileName) {
			this.controlMode = controlMode;
			this.canShowControlSelection = canShowControlSelection;
			this.shoppingTip = shoppingTip;
			this.pickUpRose = pickUpRose;
			this.seeStoryEnd = seeStoryEnd;
			this.seeStoryInit = seeStoryInit;
			this.firstInAppPurchase = firstInAppPurchase;
			this.numberOfRaces = numberOfRaces;
			this.bestRun = bestRun;
			this.currentCollectible = currentCollectible;
			this.easyMode = easyMode;
			this.selectedPlayer = selectedPlayer;
		}
		
		public GameControlMode ControlMode {
			get { return this.controlMode; }
			set { this.controlMode = value; }
		}
		
		public bool CanShowControlSelection {
			get { return this.canShowControlSelection; }
			set { this.canShowControlSelection = value; }
		}
		
		public bool ShoppingTip {
			get { return this.shoppingTip; }
			set { this.shoppingTip = value; }
		}
		
		public bool PickUpRose {
			get { return this.pickUpRose; }
			set { this.pickUpRose = value; }
		}
		
		public bool SeeStoryEnd {
			get { return this.seeStoryEnd; }
			set { this.seeStoryEnd = value; }
		}
		
		public bool SeeStoryInit {
			get { return this.seeStoryInit; }
			set { this.seeStoryInit = value; }
		}
		
		public bool FirstInAppPurchase {
			get { return this.firstInAppPurchase; }
			set { this.firstInAppPurchase = value; }
		}
		
		public int NumberOfRaces {
			get { return this.numberOfRaces; }
			set { this.numberOfRaces = value; }
		}
		
		public int BestRun {
			get { return this.bestRun; }
			set { this.bestRun = value; }
		}
		
		public int CurrentCollectible {
			get { return this.currentCollectible; }
			set { this.currentCollectible = value; }
		}
		
		public bool EasyMode {
			get { return this.easyMode; }
			set { this.easyMode = value; }
		}
		
		public int SelectedPlayer {
			get { return this.selectedPlayer; }
			set { this.selectedPlayer = value; }
		}
	}
}
