// Game scene, part 1: everything that is not UI (managers, inventory, player, track and world prefabs, levels, camera, sound, ads, services).
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

/// <summary>
/// Builds every non-UI object of the game scene in code. The public statics below are set during
/// Build and read later by GameUI.Build, so this Build must run first.
/// </summary>
public static class GameWorld
{
	/// <summary>
	/// Unity's built-in UI layer.
	/// </summary>
	public const int UILayer = 5;
	// The player's "ViewCollider" and "Bottom" meet only the block borders.
	public const int ViewLayer = 8;
	/// <summary>
	/// Layers registers this layer and the two around it as custom layers.
	/// </summary>
	public const int BorderLayer = 9;
	public const int ElementLayer = 10;

	/// <summary>
	/// Each track block is 20 units long along z and 10 wide, twice the half width.
	/// </summary>
	const float BlockLength = 20f;
	const float BlockHalfWidth = 5f;

	/// <summary>
	/// Set during Build and read by GameUI.Build.
	/// </summary>
	public static GameManager GameManager;
	public static Player Player;
	public static Camera MainCamera;
	public static Animation MenuBee;
	public static Animation MenuWilly;
	public static CollectiblesManager CollectiblesManager;
	public static MissionManager MissionManager;

	// Obstacle kinds (Element0..Element8), one look per world: forest, pond, thekla.
	static readonly string[,] Obstacles =
	{
		{ "Tree", "Reed", "Lollipop" },
		{ "Stump", "Cattail", "Cupcake" },
		{ "Rock", "Stone", "Gumdrop" },
		{ "Bush", "WaterLily", "Marshmallow" },
		{ "Mushroom", "Frog", "Jellybean" },
		{ "Log", "Driftwood", "Wafer" },
		{ "Fence", "Jetty", "CandyFence" },
		{ "Thistle", "Heron", "Toffee" },
		{ "Acorn", "Turtle", "Bonbon" }
	};

	/// <summary>
	/// Number of pieces in the collectible prefab; the eight collectible distances set in Build
	/// match this count.
	/// </summary>
	const int Collectibles = 8;

	/// <summary>
	/// Order matters: layers come first, and BuildPlayer must run before the manager wiring and
	/// BuildCamera, which read Player and its children.
	/// </summary>
	public static void Build()
	{
		Layers();

		// Profile is created with load set to true.
		Add<Profile>(Obj("Profile", null)).load = true;
		Add<PlayerSelection>(Obj("PlayerSelection", null));
		Add<TexturesManager>(Obj("TexturesManager", null));
		BuildInventory();
		Add<InAppPurchase>(Obj("InAppPurchase", null));
		Add<GameCycle>(Obj("GameCycle", null));
		// Before GameManager, so MissionManager picks the active missions first on OnMenuCalled.
		MissionManager = BuildMissions();
		GameManager = Add<GameManager>(Obj("GameManager", null));
		GameManager.invincibleTimeOnHitWorldPortal = 3f;
		BuildSound();

		BuildPlayer();
		WorldsManager worlds = BuildWorlds();
		LevelManager levels = Add<LevelManager>(Obj("LevelManager", null));
		// The six difficulty slots get final distances of 150, 300, 500, 700, 900 and 1200.
		levels.config = PerLevel<LevelManager.Config, LevelManager.Settings>(FinalDistance(150), FinalDistance(300), FinalDistance(500), FinalDistance(700), FinalDistance(900), FinalDistance(1200));
		GameManager.blockManager = BuildBlocks();
		CollectiblesManager = Add<CollectiblesManager>(Obj("CollectiblesManager", null));
		CollectiblesManager.distanceAfterFirstShown = 100;
		// Eight distances, one per collectible; GameUI sizes its collectible keys, icons and menu
		// flowers from this count.
		CollectiblesManager.distances = new List<int> { 150, 200, 250, 300, 350, 400, 450, 500 };
		GameManager.consumablesManager = Add<ConsumablesManager>(Obj("ConsumablesManager", null));
		BuildCollectables();

		GameManager.player = Player;
		GameManager.worldManager = worlds;
		GameManager.levelManager = levels;
		// FadeManager is added by BuildPlayer, so this lookup depends on BuildPlayer having run.
		GameManager.fadeManager = Player.GetComponent<FadeManager>();
		GameManager.collectiblesManager = CollectiblesManager;

		// After BuildPlayer, because the camera reads Player.transform, its StartMovement and its
		// Shadow child.
		BuildCamera();
		Add<SoundEventConnector>(Obj("SoundEventConnector", null));

		Add<Advertisement>(Obj("Advertisement", null));
		MayaAdvertise ads = Add<MayaAdvertise>(Obj("MayaAdvertise", null));
		// Ad calls are limited to the level named Game.
		ads.CallAdInLevels = new List<string> { "Game" };
		Add<MayaPlayhavenPlugin>(Obj("MayaPlayhavenPlugin", null));
		Add<Analitycs>(Obj("Analitycs", null));
		Add<Social>(Obj("Social", null));
		Add<Popup>(Obj("Popup", null));
		Add<BillingService>(Obj("BillingService", null));
		Add<SocialService>(Obj("SocialService", null));
		Add<LeaderboardService>(Obj("LeaderboardService", null));
		Add<AnalyticsService>(Obj("AnalyticsService", null));
		Add<NativeDialogService>(Obj("NativeDialogService", null));
	}

	/// <summary>
	/// When the loop ends, the view layer meets only borders, the border layer only the view layer,
	/// and the UI layer only itself; the element layer, after the last call, meets every other
	/// layer except those three and itself.
	/// </summary>
	static void Layers()
	{
		Engine.AddLayer(ViewLayer, "PlayerView");
		Engine.AddLayer(BorderLayer, "Border");
		Engine.AddLayer(ElementLayer, "Element");
		// Unity has 32 layers, 0 to 31.
		for (int layer = 0; layer < 32; layer++)
		{
			if (layer != BorderLayer)
			{
				Physics.IgnoreLayerCollision(ViewLayer, layer);
			}
			if (layer != ViewLayer)
			{
				Physics.IgnoreLayerCollision(BorderLayer, layer);
			}
			if (layer != UILayer)
			{
				Physics.IgnoreLayerCollision(UILayer, layer);
			}
		}
		// Elements never collide with each other.
		Physics.IgnoreLayerCollision(ElementLayer, ElementLayer);
	}

	#region Inventory

	static void BuildInventory()
	{
		// Every item is a child of one Inventory object, and each item id is also that object's
		// name.
		GameObject inventory = Obj("Inventory", null);
		// Upgrades take one price per level; the first two share 100, 250, 500.
		Upgrade(inventory, "honeycomb", 100, 250, 500);
		Upgrade(inventory, "hivePortal", 100, 250, 500);
		Upgrade(inventory, "honeyMeter", 80, 200, 400);
		// Paid items carry a store product id and a display price string, both separate from the
		// item id.
		Paid(AddItem<PermanentItem>(inventory, "thekla"), "thekla_world", "$1.99");
		Coins(AddItem<PermanentItem>(inventory, "doubleHoney"), 300);
		Coins(AddItem<PermanentItem>(inventory, "easyMode"), 150);
		Coins(AddItem<PermanentItem>(inventory, "willy"), 250);
		Consumable(inventory, "extraChance", 30);
		Consumable(inventory, "silverHive", 20);
		Consumable(inventory, "goldenHive", 40);
		Paid(AddItem<PermanentItem>(inventory, "fourPack"), "four_pack", "$4.99");
		Coins(AddItem<EquippableItem>(inventory, "beanie"), 50);
		Coins(AddItem<EquippableItem>(inventory, "sunglasses"), 80);
		Coins(AddItem<EquippableItem>(inventory, "crown"), 120);
		// Coin packs are repeatable real-money buys.
		Paid(AddItem<ConsumableItem>(inventory, "coinsSmall"), "coins_small", "$0.99");
		Paid(AddItem<ConsumableItem>(inventory, "coinsLarge"), "coins_large", "$2.99");
	}

	// Titles and descriptions are localization keys: id + "Title", id + "Desc".
	static T AddItem<T>(GameObject parent, string id) where T : Item
	{
		T item = Add<T>(Obj(id, parent));
		item.id = id;
		item.title = id + "Title";
		item.description = id + "Desc";
		item.spriteName = "icon_" + id;
		return item;
	}

	static void Coins(Item item, int price)
	{
		// The coin price component goes on the item's own object.
		Add<GameMoneyItem>(item.gameObject).price = price;
	}

	static void Paid(Item item, string productId, string price)
	{
		InAppItem purchase = Add<InAppItem>(item.gameObject);
		purchase.id = productId;
		purchase.price = price;
	}

	static void Consumable(GameObject parent, string id, int price)
	{
		ConsumableItem item = AddItem<ConsumableItem>(parent, id);
		item.maxQuantity = 10;
		// These two limits apply to every consumable built through this helper.
		item.maxUse = 1;
		Coins(item, price);
	}

	// One coin purchase per level, on child objects so the item itself has no ItemPurchase.
	static void Upgrade(GameObject parent, string id, params int[] prices)
	{
		UpgradableItem item = AddItem<UpgradableItem>(parent, id);
		item.levelPurchases = new List<ItemPurchase>();
		// honeycomb with prices 100, 250 and 500 gets children Level1 to Level3 at those prices,
		// in that order in levelPurchases.
		for (int i = 0; i < prices.Length; i++)
		{
			GameMoneyItem level = Add<GameMoneyItem>(Obj("Level" + (i + 1), item.gameObject));
			level.price = prices[i];
			item.levelPurchases.Add(level);
		}
	}

	#endregion

	#region Sound

	static void BuildSound()
	{
		GameObject music = Obj("SoundMusicManager", null);
		SoundMusicManager musicManager = Add<SoundMusicManager>(music);
		// The music source is a child of the manager object.
		musicManager.audioSource = Child<AudioSource>("MusicSource", music);
		musicManager.unityProjectAudioClips = new List<AudioClip> { new AudioClip("music_intro", 6f), new AudioClip("music_loop", 40f) };

		GameObject fx = Obj("SoundFXManager", null);
		SoundFXManager fxManager = Add<SoundFXManager>(fx);
		fxManager.audioSources = new List<AudioSource>();
		fxManager.loopedAudioSources = new List<AudioSource>();
		// Four one-shot sources and two looped ones.
		for (int i = 1; i <= 4; i++)
		{
			fxManager.audioSources.Add(Child<AudioSource>("FXSource" + i, fx));
		}
		for (int i = 1; i <= 2; i++)
		{
			AudioSource loop = Child<AudioSource>("FXLoop" + i, fx);
			loop.loop = true;
			fxManager.loopedAudioSources.Add(loop);
		}
		fxManager.audios = new List<AudioClip>
		{
			new AudioClip("coin", 0.3f), new AudioClip("counter", 0.1f), new AudioClip("summaryScreen", 2f),
			new AudioClip("portal_loop", 2f), new AudioClip("collectible_appear", 1f)
		};
		// Each of the two prefixes gets nine cues with an _English suffix and three without, so 24
		// voice clips join the 5 effects for 29 in all; for example prefix + "warning" +
		// "_English".
		foreach (string who in new[] { "Maya_", "Willy_" })
		{
			foreach (string cue in new[] { "gamestart", "gamestart02", "honey_honeycomb", "warning", "warning02", "enter_hive", "enter_portal", "commemoration", "revive" })
			{
				fxManager.audios.Add(new AudioClip(who + cue + "_English", 1.5f));
			}
			foreach (string cue in new[] { "honeydeath", "obstacle_collision", "death" })
			{
				fxManager.audios.Add(new AudioClip(who + cue, 1.5f));
			}
		}
	}

	#endregion

	#region Player

	static void BuildPlayer()
	{
		// The player starts at height 1, and its shadow child sits 0.9 below it.
		GameObject go = Obj("Player", null, new Vector3(0f, 1f, 0f));
		Player = Add<Player>(go);
		Add<Rigidbody>(go);
		CapsuleCollider body = Add<CapsuleCollider>(go);
		body.radius = 0.5f;
		body.height = 1.2f;

		MovementMotor motor = Add<MovementMotor>(go);
		// Normal speeds rise from 10 to 15 over the six levels, while easy mode runs from 7 to
		// 9.5.
		motor.config = PerLevel<MovementMotor.Config, MovementMotor.Settings>(Speed(10f), Speed(11f), Speed(12f), Speed(13f), Speed(14f), Speed(15f));
		motor.configEasyMode = PerLevel<MovementMotor.Config, MovementMotor.Settings>(Speed(7f), Speed(7.5f), Speed(8f), Speed(8.5f), Speed(9f), Speed(9.5f));
		Health health = Add<Health>(go);
		HoneyMonitor honey = Add<HoneyMonitor>(go);
		DistanceMonitor distance = Add<DistanceMonitor>(go);

		// Only the AI turns the movement behaviours on.
		AI ai = Add<AI>(go);
		ai.idleBehaviour = Off(Add<IdleMovement>(go));
		ai.idleBehaviour.playerObject = go;
		ai.startBehaviour = Off(Add<StartMovement>(go));
		ai.startBehaviour.playerObject = go;
		ai.startBehaviour.sprintAnimationTime = 1.5f;
		ai.flyBehaviour = Off(Add<FlyMovement>(go));
		ai.deathBehaviour = Off(Add<DeathMovement>(go));
		// The death behaviour gets an empty distance array.
		ai.deathBehaviour.distance = new float[0];
		ai.changeWorldBehaviour = Off(Add<ChangeWorldMovement>(go));
		ai.portalBehaviour = Off(Add<DistancePortalMovement>(go));

		// The menu's Maya and Willy are the player's own looks; the menu keeps the selected one on.
		GameObject mesh = Obj("Mesh", go);
		// Both looks sit under Mesh, the transform PlayerInclination is given.
		MenuBee = BuildMenuBee("MenuBeeMaya", mesh);
		MenuWilly = BuildMenuBee("MenuBeeWilly", mesh);
		// Only the first look starts active.
		MenuWilly.gameObject.SetActive(false);
		GameObject shadow = Obj("Shadow", go, new Vector3(0f, -0.9f, 0f));
		Renderer(shadow, "BeeShadow");
		PlayerInclination inclination = Add<PlayerInclination>(go);
		inclination.flyAI = ai.flyBehaviour;
		inclination.playerMesh = mesh.transform;
		inclination.shadowMesh = shadow.transform;
		Add<FadeManager>(go);

		// Long ahead, so the next blocks are placed well before the bee arrives.
		Trigger(Obj("ViewCollider", go), ViewLayer, new Vector3(0f, 0f, 35f), new Vector3(6f, 6f, 70f));
		// ViewCollider spans z 0 to 70 ahead of the bee and Bottom spans z -10 to -6 behind it,
		// both 6 wide, on the layer that meets only borders.
		Trigger(Obj("Bottom", go), ViewLayer, new Vector3(0f, 0f, -8f), new Vector3(6f, 6f, 4f));

		Player.ai = ai;
		Player.motor = motor;
		Player.health = health;
		Player.honeyMonitor = honey;
		Player.distanceMonitor = distance;
	}

	static T Off<T>(T behaviour) where T : Behaviour
	{
		behaviour.enabled = false;
		return behaviour;
	}

	static MovementMotor.Settings Speed(float speed)
	{
		MovementMotor.Settings s = new MovementMotor.Settings();
		s.speed = speed;
		return s;
	}

	static LevelManager.Settings FinalDistance(int metres)
	{
		LevelManager.Settings s = new LevelManager.Settings();
		s.finalDistance = metres;
		return s;
	}

	static Animation BuildMenuBee(string name, GameObject mesh)
	{
		GameObject go = Obj(name, mesh);
		// Each look's material is added to the player's material list.
		Player.materials.Add(Renderer(go, name).sharedMaterial);
		return Anim(go, "idle", 2f, "sprint", 1f, "interact", 1.2f, "evade_screen", 0.8f, "enter_screen", 0.8f);
	}

	#endregion

	#region Camera

	static void BuildCamera()
	{
		// The rig sits 4 up and 7 back, above and behind the player placed at (0, 1, 0).
		GameObject rig = Obj("CameraRig", null, new Vector3(0f, 4f, -7f));
		CameraPosition position = Add<CameraPosition>(rig);
		GameObject main = Obj("MainCamera", rig);
		// The tag lets Camera.main find this camera.
		main.tag = "MainCamera";
		// Tilted 12 degrees down toward the track.
		main.transform.localRotation = Quaternion.Euler(12f, 0f, 0f);
		MainCamera = Add<Camera>(main);
		position.mainCam = Add<CameraHelper>(main);
		CurveComponent curve = Add<CurveComponent>(main);
		// The curve uses the main camera for rays and the player's transform as its reference.
		curve.rayCamera = MainCamera;
		curve.transformReference = Player.transform;
		curve.curvature = 0.002f;
		curve.curvatureStartingPoint = 10f;
		Anim(main, "zoomCollectables", 1f);
		Add<CameraZoomCollectibles>(main);

		GameObject playerCam = Obj("PlayerCamera", rig);
		Camera playerCamera = Add<Camera>(playerCam);
		playerCamera.orthographic = true;
		// A separate orthographic camera, handed to CameraPosition and to StartMovement.
		playerCamera.orthographicSize = 3f;
		position.playerCam = playerCamera;
		StartMovement start = Player.GetComponent<StartMovement>();
		start.cam = main.transform;
		start.mayaCamera = playerCamera;

		EffectsManager effects = Add<EffectsManager>(rig);
		effects.mainCamera = MainCamera;
		effects.changeWorldPlane = Obj("ChangeWorldPlane", main, new Vector3(0f, 0f, 2f));
		// TransparentFX is one of Unity's built-in layers.
		effects.changeWorldPlane.layer = LayerMask.NameToLayer("TransparentFX");
		Renderer(effects.changeWorldPlane, "PortalFlash");
		effects.hiveEffect = Obj("HiveEffect", main, new Vector3(0f, 0f, 3f));
		// Relies on BuildPlayer's child being named "Shadow"; renaming it makes Find return null
		// and this line throw.
		effects.shadow = Player.transform.Find("Shadow").gameObject;
		// Each world's effect is built inactive by Effect.
		effects.forestEffect = Effect("ForestPollen", rig);
		effects.pondEffect = Effect("PondDragonflies", rig);
		effects.theklaEffect = Effect("TheklaSparkles", rig);

		GameObject sky = Obj("Skybox", rig);
		IlsSkybox skybox = Add<IlsSkybox>(sky);
		// Far sky at z 400 and near hills at z 150; each world's hills are a separate child of the
		// near object.
		GameObject far = Obj("SkyFar", sky, new Vector3(0f, 20f, 400f));
		skybox.far = far.transform;
		skybox.farMaterial = Renderer(far, "SkyFar").sharedMaterial;
		GameObject near = Obj("SkyNear", sky, new Vector3(0f, 5f, 150f));
		skybox.near = near.transform;
		skybox.config = PerWorld<IlsSkybox.Config, IlsSkybox.Settings>(Sky("Forest", near), Sky("Pond", near), Sky("Thekla", near));
		Add<WaterShader>(sky);
	}

	static GameObject Effect(string name, GameObject parent)
	{
		// 10 units ahead of the rig, with a renderer named after the effect, and inactive.
		GameObject go = Obj(name, parent, new Vector3(0f, 0f, 10f));
		Renderer(go, name);
		go.SetActive(false);
		return go;
	}

	static IlsSkybox.Settings Sky(string world, GameObject near)
	{
		IlsSkybox.Settings s = new IlsSkybox.Settings();
		// Per world, a far texture and a near hills object, e.g. SkyForest and HillsForest for
		// "Forest".
		s.far = new Texture("Sky" + world);
		s.near = Obj("SkyNear" + world, near);
		Renderer(s.near, "Hills" + world);
		return s;
	}

	#endregion

	#region Worlds and track

	static WorldsManager BuildWorlds()
	{
		WorldsManager worlds = Add<WorldsManager>(Obj("WorldsManager", null));
		// A world portal every 300 units.
		worlds.worldPortalInterval = 300;
		worlds.elements = new List<GameObject>();
		// Obstacle kinds go in first, so kind n sits at index n, the number BlockPrefab casts to
		// WorldsManager.ElementType; honey, honeycomb, collectible and the two portals follow.
		for (int i = 0; i < Obstacles.GetLength(0); i++)
		{
			worlds.elements.Add(ObstaclePrefab(i));
		}
		worlds.elements.Add(HoneyPrefab("Honey", false, 1));
		worlds.elements.Add(HoneyPrefab("Honeycomb", true, 5));
		worlds.elements.Add(CollectiblePrefab());
		// The world portal is 10 wide, the whole track, while the hive portal is 3 wide.
		worlds.elements.Add(PortalPrefab<OnWorldPortalHit>("WorldPortal", new Vector3(2f * BlockHalfWidth, 6f, 1f)));
		worlds.elements.Add(PortalPrefab<OnDistancePortalHit>("HivePortal", new Vector3(3f, 4f, 1f)));
		// Forest has two ground prefabs, pond a single water ground and the third world one
		// ground.
		worlds.config = PerWorld<WorldsManager.Config, WorldsManager.Settings>(
			Grounds(GroundPrefab("GroundMeadow", false), GroundPrefab("GroundClover", false)),
			Grounds(GroundPrefab("GroundPond", true)),
			Grounds(GroundPrefab("GroundCandy", false)));
		return worlds;
	}

	static WorldsManager.Settings Grounds(params GameObject[] grounds)
	{
		WorldsManager.Settings s = new WorldsManager.Settings();
		s.grounds = new List<GameObject>(grounds);
		return s;
	}

	// One look per world under a WorldElement; only the current world's look is switched on.
	static GameObject ObstaclePrefab(int kind)
	{
		GameObject go = Engine.NewPrefab("Obstacle" + kind);
		WorldElement element = Add<WorldElement>(go);
		GameObject[] looks = new GameObject[3];
		for (int world = 0; world < 3; world++)
		{
			// Each look is named and given its material from Obstacles, row kind and column world;
			// kind 0 in the pond world is Reed.
			GameObject look = Obj(Obstacles[kind, world], go);
			Trigger(look, ElementLayer, new Vector3(0f, 0.5f, 0f), new Vector3(1.5f, 3f, 1.5f));
			Add<OnObstacleHit>(look);
			Renderer(look, Obstacles[kind, world]);
			// Every look starts off.
			look.SetActive(false);
			looks[world] = look;
		}
		element.forest = looks[0];
		element.pond = looks[1];
		element.thekla = looks[2];
		// The root object takes the element layer too.
		go.layer = ElementLayer;
		return go;
	}

	static GameObject HoneyPrefab(string name, bool honeycomb, int amount)
	{
		GameObject go = Engine.NewPrefab(name);
		// The honeycomb variant is stored as OnHoneyHit; plain honey is worth 1 and honeycomb 5.
		OnHoneyHit hit = honeycomb ? Add<OnHoneycombHit>(go) : Add<OnHoneyHit>(go);
		hit.honeyAmount = amount;
		// A unit cube trigger centred on the object.
		Trigger(go, ElementLayer, Vector3.zero, Vector3.one);
		Renderer(go, name);
		return go;
	}

	// The selector shows the collectible the profile is up to; its pieces and glow start off.
	static GameObject CollectiblePrefab()
	{
		GameObject go = Engine.NewPrefab("Collectible");
		go.layer = ElementLayer;
		CollectibleSelector selector = Add<CollectibleSelector>(go);
		selector.collectibles = new List<GameObject>();
		// Pieces Collectible1 to Collectible8, each with its own trigger and hit component, all
		// hidden.
		for (int i = 1; i <= Collectibles; i++)
		{
			GameObject piece = Obj("Collectible" + i, go);
			Trigger(piece, ElementLayer, Vector3.zero, new Vector3(1.5f, 1.5f, 1.5f));
			Add<CollectibleComponent>(piece);
			Renderer(piece, "Collectible" + i);
			piece.SetActive(false);
			selector.collectibles.Add(piece);
		}
		selector.effect = Obj("CollectibleGlow", go);
		// The glow plays collectible_appear when it is enabled.
		SoundOn(selector.effect, SoundPlayOnEvent.EventInformation.EventTypeSound.PlayFX, "collectible_appear", true);
		selector.effect.SetActive(false);
		return go;
	}

	static GameObject PortalPrefab<T>(string name, Vector3 size) where T : BlockElement
	{
		GameObject go = Engine.NewPrefab(name);
		Add<T>(go);
		Trigger(go, ElementLayer, new Vector3(0f, 1f, 0f), size);
		Renderer(go, name);
		// Only the world portal gets the looping sound, started when enabled and stopped when
		// disabled.
		if (typeof(T) == typeof(OnWorldPortalHit))
		{
			SoundOn(go, SoundPlayOnEvent.EventInformation.EventTypeSound.PlayFXContinuous, "portal_loop", true);
			SoundOn(go, SoundPlayOnEvent.EventInformation.EventTypeSound.StopFXContinuous, "portal_loop", false);
		}
		return go;
	}

	static GameObject GroundPrefab(string name, bool water)
	{
		GameObject go = Engine.NewPrefab(name);
		Renderer(go, name);
		Add<CombineChildren>(go);
		GroundSelector selector = Add<GroundSelector>(go);
		selector.props = Obj(name + "Props", go);
		Renderer(selector.props, "Flowers");
		if (water)
		{
			selector.isWater = true;
			// The water plane sits at the block's middle, z 10, just above the ground.
			selector.waterPlane = Obj("WaterPlane", go, new Vector3(0f, 0.1f, BlockLength / 2f));
			Renderer(selector.waterPlane, "WaterLow");
			selector.waterHighMaterial = new Material("WaterHigh");
		}
		return go;
	}

	// Obstacle spots: (kind, x, z). The centre line stays clear, so a bee flying straight meets only honey.
	static BlockManager BuildBlocks()
	{
		Block start = BlockPrefab("BlockStart");
		// BlockEasyA puts kind 0 at x -3.5, z 6 and kind 1 at x 3.5, z 14; BlockStart gets no
		// obstacles.
		Block easyA = BlockPrefab("BlockEasyA", 0, -3.5f, 6f, 1, 3.5f, 14f);
		Block easyB = BlockPrefab("BlockEasyB", 2, 3f, 5f, 3, -3f, 12f, 4, 3.5f, 18f);
		Block mediumA = BlockPrefab("BlockMediumA", 5, -2.5f, 4f, 6, 2.5f, 10f, 0, -3f, 16f);
		Block mediumB = BlockPrefab("BlockMediumB", 7, 2f, 6f, 8, -2f, 12f, 1, 2f, 18f);
		Block hardA = BlockPrefab("BlockHardA", 2, -2f, 3f, 3, 2f, 7f, 4, -2f, 11f, 5, 2f, 15f, 6, -2f, 19f);
		Block hardB = BlockPrefab("BlockHardB", 7, -1.8f, 4f, 8, 1.8f, 8f, 0, -1.8f, 12f, 1, 1.8f, 16f, 2, 3.5f, 19f);

		BlockManager blocks = Add<BlockManager>(Obj("BlockManager", null));
		blocks.initialBlocks = new List<Block> { start };
		// Six levels; every list but the last shares one block with the next, and hardB stands
		// alone at hard2.
		blocks.config = PerLevel<BlockManager.Config, BlockManager.Settings>(Blocks(easyA, easyB), Blocks(easyB, mediumA), Blocks(mediumA, mediumB),
			Blocks(mediumB, hardA), Blocks(hardA, hardB), Blocks(hardB));
		// One entry per upgrade level (0 to 3).
		blocks.spawnHivePortalProbabilities = new List<float> { 0.5f, 0.65f, 0.8f, 0.95f };
		// Also four entries, rising by 0.15 per level like the hive portal chances.
		blocks.spawnHoneyCombProbabilities = new List<float> { 0.2f, 0.35f, 0.5f, 0.65f };
		// Hive portal distance of 100.
		blocks.distanceToHivePortal = 100;
		return blocks;
	}

	static BlockManager.Settings Blocks(params Block[] blocks)
	{
		BlockManager.Settings s = new BlockManager.Settings();
		s.blocks = new List<Block>(blocks);
		return s;
	}

	static Block BlockPrefab(string name, params float[] obstacles)
	{
		GameObject go = Engine.NewPrefab(name);
		Renderer(go, "Track");
		Block block = Add<Block>(go);
		// The front border's position is where the next block starts.
		block.left = Border("Left", go, block, new Vector3(-BlockHalfWidth, 0f, BlockLength / 2f), new Vector3(1f, 6f, BlockLength));
		// Side borders at x ±5 run the full 20 length, centred at z 10, and the front border at z
		// 20 spans the full width.
		block.right = Border("Right", go, block, new Vector3(BlockHalfWidth, 0f, BlockLength / 2f), new Vector3(1f, 6f, BlockLength));
		block.front = Border("Front", go, block, new Vector3(0f, 0f, BlockLength), new Vector3(2f * BlockHalfWidth, 6f, 1f));
		block.obstacles = Obj("Obstacles", go).transform;
		// Reads triples only; one or two trailing values are ignored, so 7 values give two spots.
		for (int i = 0; i + 2 < obstacles.Length; i += 3)
		{
			// The kind is stored as a float and cast to int, which drops any fraction.
			Spot(block.obstacles, (WorldsManager.ElementType)(int)obstacles[i], obstacles[i + 1], 0f, obstacles[i + 2]);
		}
		block.honeys = Obj("Honeys", go).transform;
		// Every block gets the same centre-line spots: honey at z 4, 10 and 16, honeycomb at 13,
		// hive portal at 7, world portal at 18 and collectible at 12.
		foreach (float z in new[] { 4f, 10f, 16f })
		{
			Spot(block.honeys, WorldsManager.ElementType.Honey, 0f, 1f, z);
		}
		Spot(block.honeys, WorldsManager.ElementType.Honeycomb, 0f, 1f, 13f);
		block.portals = Obj("Portals", go).transform;
		Spot(block.portals, WorldsManager.ElementType.HivePortal, 0f, 0f, 7f);
		Spot(block.portals, WorldsManager.ElementType.WorldPortal, 0f, 0f, 18f);
		block.collectibles = Obj("Collectibles", go).transform;
		Spot(block.collectibles, WorldsManager.ElementType.Collectible, 0f, 1f, 12f);
		block.ground = Obj("Ground", go).transform;
		return block;
	}

	static Transform Border(string name, GameObject block, Block parent, Vector3 position, Vector3 size)
	{
		GameObject go = Obj(name, block, position);
		// The trigger is raised 1 unit above the border's position.
		Trigger(go, BorderLayer, new Vector3(0f, 1f, 0f), size);
		// Each border keeps a link to its block.
		Add<BorderTrigger>(go).parentBlock = parent;
		return go.transform;
	}

	static void Spot(Transform group, WorldsManager.ElementType type, float x, float y, float z)
	{
		// Each spot object is named after its element type.
		Add<ElementHotSpot>(Obj(type.ToString(), group.gameObject, new Vector3(x, y, z))).elementType = type;
	}

	#endregion

	#region Missions and collectables

	static MissionManager BuildMissions()
	{
		GameObject go = Obj("MissionManager", null);
		MissionManager missions = Add<MissionManager>(go);
		// Each goal is set on the returned mission; the icon names also feed GameUI's mission
		// icons.
		AddMission<GardenWalk>(go, "walk200", Mission.Rank.Novice, "iconDistance").goal = 200;
		AddMission<GoShopping>(go, "honey30", Mission.Rank.Novice, "iconHoney").goal = 30;
		AddMission<Honeycombs>(go, "honeycombs2", Mission.Rank.Regular, "iconHoneycomb").goal = 2;
		AddMission<GardenMarathon>(go, "marathon1000", Mission.Rank.Regular, "iconDistance").goal = 1000;
		AddMission<ImFull>(go, "noHoney100", Mission.Rank.Regular, "iconHoney").goal = 100;
		AddMission<SecretPassage>(go, "portals2", Mission.Rank.Advanced, "iconPortal").goal = 2;
		AddMission<LazyBee>(go, "dash200", Mission.Rank.Advanced, "iconPortal").goal = 200;
		AddMission<HungryBee>(go, "lowHoney50", Mission.Rank.Expert, "iconHoney").goal = 50;
		AddMission<HiddenGoods>(go, "collectibles2", Mission.Rank.Master, "iconCollectible").goal = 2;
		// The ids are listed in creation order.
		missions.missions = new List<string> { "walk200", "honey30", "honeycombs2", "marathon1000", "noHoney100", "portals2", "dash200", "lowHoney50", "collectibles2" };
		return missions;
	}

	// The description key is "mission" + the class name; it holds "#value" for the goal.
	static T AddMission<T>(GameObject parent, string id, Mission.Rank rank, string icon) where T : Mission
	{
		T mission = Add<T>(Obj(id, parent));
		mission.id = id;
		mission.level = rank;
		mission.description = "mission" + typeof(T).Name;
		mission.icon = icon;
		return mission;
	}

	/// <summary>
	/// Read by index i - 1 in BuildCollectables, so there must be one fact per loop step.
	/// </summary>
	static readonly string[] Facts =
	{
		"A bee visits up to a thousand flowers a day.",
		"Bees dance to tell the hive where the flowers are.",
		"A hive keeps itself at about 35 degrees."
	};

	static void BuildCollectables()
	{
		GameObject go = Obj("CollectableManager", null);
		CollectableManager manager = Add<CollectableManager>(go);
		GameObject facts = Obj("Facts", go);
		GameObject pictures = Obj("Pictures", go);
		GameObject soundtracks = Obj("Soundtracks", go);
		GameObject wallpapers = Obj("Wallpapers", go);
		for (int i = 1; i <= 3; i++)
		{
			// Scores grow by step and kind: facts 100, 200, 300 up to wallpapers 250, 500, 750.
			AddCollectable<FactCollectable>(facts, "fact" + i, 100 * i).fact = Facts[i - 1];
			AddCollectable<PictureCollectable>(pictures, "picture" + i, 150 * i).picture = "picture" + i;
			// soundtrack1 uses the intro clip, the other two the loop.
			AddCollectable<SoundtrackCollectable>(soundtracks, "soundtrack" + i, 200 * i).soundtrack = i == 1 ? "music_intro" : "music_loop";
			AddCollectable<WallpaperCollectable>(wallpapers, "wallpaper" + i, 250 * i).wallpaper = "wallpaper" + i;
		}
	}

	// Title and description keys: id + "Title", id + "Desc" (with "#value" for the goal score).
	static T AddCollectable<T>(GameObject parent, string id, int score) where T : Collectable
	{
		GameObject go = Obj(id, parent);
		T collectable = Add<T>(go);
		collectable.id = id;
		collectable.title = id + "Title";
		collectable.description = id + "Desc";
		collectable.icon = id;
		// The handler sits on its own child object, and it and the collectable link to each other.
		OneGameScoreCollectableHandler handler = Add<OneGameScoreCollectableHandler>(Obj("Handler", go));
		handler.score = score;
		// Integer division: a score of 150 gives 15, and 250 gives 25.
		handler.remainingScoreToNotification = score / 10;
		handler.collectable = collectable;
		collectable.handler = handler;
		return collectable;
	}

	#endregion

	#region Helpers

	static C PerLevel<C, S>(S easy, S easy2, S medium, S medium2, S hard, S hard2) where C : ConfigTemplate<S>, new()
	{
		// Fills the six slots in order easy, easy2, medium, medium2, hard, hard2.
		C c = new C();
		c.easy = easy;
		c.easy2 = easy2;
		c.medium = medium;
		c.medium2 = medium2;
		c.hard = hard;
		c.hard2 = hard2;
		return c;
	}

	static C PerWorld<C, S>(S forest, S pond, S thekla) where C : WorldObjectsTemplate<S>, new()
	{
		// Fills the three world slots in order forest, pond, thekla.
		C c = new C();
		c.forest = forest;
		c.pond = pond;
		c.thekla = thekla;
		return c;
	}

	static void Trigger(GameObject go, int layer, Vector3 center, Vector3 size)
	{
		// Sets the layer on the object itself, so everything else on it shares the trigger's
		// layer.
		go.layer = layer;
		BoxCollider box = Add<BoxCollider>(go);
		box.isTrigger = true;
		box.center = center;
		box.size = size;
	}

	// Blank art: a renderer with a named material.
	static MeshRenderer Renderer(GameObject go, string material)
	{
		MeshRenderer renderer = Add<MeshRenderer>(go);
		renderer.sharedMaterial = new Material(material);
		return renderer;
	}

	static void SoundOn(GameObject go, SoundPlayOnEvent.EventInformation.EventTypeSound type, string alias, bool onEnable)
	{
		// Reuses an existing component so several events stack on one object, as with the world
		// portal's start and stop pair.
		SoundPlayOnEvent sound = go.GetComponent<SoundPlayOnEvent>();
		if (sound == null)
		{
			sound = Add<SoundPlayOnEvent>(go);
			sound.events = new List<SoundPlayOnEvent.EventInformation>();
		}
		SoundPlayOnEvent.EventInformation info = new SoundPlayOnEvent.EventInformation();
		// The two flags are always opposite, so each event fires on exactly one of enable or
		// disable.
		info.OnEnable = onEnable;
		info.OnDisable = !onEnable;
		info.eventType = type;
		info.audioAlias = alias;
		info.audioAliasList = new List<string>();
		sound.events.Add(info);
	}

	#endregion
}
