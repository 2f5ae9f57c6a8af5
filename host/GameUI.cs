// Game scene, part 2: the UI root, UI camera, UIGameManager and the main-flow screens and popups (built in code).
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

/// <summary>
/// Builds the game's UI tree in code under one root object and hands each screen to UIGameManager.
/// The builders below share the static fields, and only Build fills them, so they work only when
/// called from Build. Build in turn reads references that GameWorld.Build must already have set.
/// </summary>
public static class GameUI
{
	/// <summary>
	/// Text keys passed to Label, one per story page; BuildStory makes exactly as many pages as
	/// there are keys, so adding a key adds a page.
	/// </summary>
	static readonly string[] StoryInitKeys = { "storyInit1", "storyInit2", "storyInit3" };
	static readonly string[] StoryEndKeys = { "storyEnd1", "storyEnd2" };

	/// <summary>
	/// Parent of every screen and popup, and the object that carries UIGameManager, so messages and
	/// tween callbacks sent to root reach that component.
	/// </summary>
	static GameObject root;
	/// <summary>
	/// Filled field by field in Build; later builders read fields set by earlier ones, such as
	/// uiGameTouchMode.
	/// </summary>
	static UIGameManager manager;
	/// <summary>
	/// Number of collectible distances; it sizes the key list, both icon lists and the menu
	/// flowers, so all of them line up by index.
	/// </summary>
	static int collectibleCount;
	/// <summary>
	/// Distinct, non-empty mission icon names in the order they are first met; every mission row
	/// gets one renderer per name.
	/// </summary>
	static List<string> missionIcons;

	/// <summary>
	/// Must run after GameWorld.Build, since its first lines read GameWorld.CollectiblesManager and
	/// GameWorld.MissionManager.
	/// </summary>
	public static void Build()
	{
		CollectiblesManager collectibles = GameWorld.CollectiblesManager;
		// The eight distances set in GameWorld give a count of 8, so keys collectible1 to
		// collectible8 and eight icons per list.
		collectibleCount = collectibles.distances.Count;
		missionIcons = new List<string>();
		// Passing true also finds missions on inactive objects, so every mission's icon gets a
		// slot.
		foreach (Mission m in GameWorld.MissionManager.GetComponentsInChildren<Mission>(true))
		{
			// Skips empty names and repeats; the nine missions built in GameWorld use five
			// distinct icons, so each row holds five icon renderers.
			if (!string.IsNullOrEmpty(m.icon) && !missionIcons.Contains(m.icon))
			{
				missionIcons.Add(m.icon);
			}
		}

		// Far from the world, so rays from the UI camera meet only UI colliders.
		root = new GameObject("UIRoot");
		root.transform.position = new Vector3(10000f, 10000f, 0f);
		manager = root.AddComponent<UIGameManager>();

		// At z -100 the camera sits in front of every UI object built here, whose z values run
		// from -50 to 10.
		GameObject camObject = Obj("UICamera", root, new Vector3(0f, 0f, -100f));
		Camera cam = camObject.AddComponent<Camera>();
		cam.orthographic = true;
		// Half the screen height makes one unit equal one pixel: on a 768-pixel-high screen the
		// size is 384, so y 384 is the top edge and the screen-sized boxes below fill the view
		// exactly.
		cam.orthographicSize = Screen.height / 2f;
		// GameManager keeps the UICamera component, not the Camera it sits beside.
		GameWorld.GameManager.guiCamera = camObject.AddComponent<UICamera>();

		// One UIGameTouchMode object is shared by the manager, the flying behaviour, the pause
		// screen and the control-mode popup, so they all hold the same state.
		manager.uiGameTouchMode = BuildTouchMode(cam);
		GameWorld.Player.ai.flyBehaviour.uiGameTouchMode = manager.uiGameTouchMode;

		// Built before the menu and the results because both wire its tween, bar and label into
		// their own fields.
		ParentalPopup parental = BuildParentalPopup();
		manager.uiMenu = BuildMenu(parental);
		manager.uiPause = BuildPause();
		manager.uiHelp = BuildHelp();
		manager.uiMission = BuildMissions();
		manager.uiEquip = BuildEquip();
		manager.uiHud = BuildHud();
		manager.uiResult = BuildResult(parental);
		manager.uiStoryInit = BuildStory("StoryInitScreen", StoryInitKeys);
		manager.uiStoryEnd = BuildStory("StoryEndScreen", StoryEndKeys);
		manager.uiControlModePopUp = BuildControlModePopup();
		// The return is not kept; nothing here holds a reference to the message popup.
		BuildMessagePopup();
		// The menu flowers are built with no parent, outside root, so the layer calls below do not
		// reach them.
		collectibles.menuCollectibles = BuildMenuCollectibles();

		// Must follow BuildMenu because the store is given the menu object; the store and zoom
		// screens exist only after this call.
		GameUIStore.Build(root, manager.uiMenu.gameObject);
		manager.uiStore = GameUIStore.StoreScreen;
		manager.uiZoom = GameUIStore.ZoomScreen;
		// Runs after every builder, store included, so it reaches all objects under root; the
		// mission row prefab sits outside root and needs its own call.
		SetLayer(root.transform);
		SetLayer(manager.uiMission.missionAnimation.missionPrefab.transform);
	}

	/// <summary>
	/// Holds the parts OptionsTab builds, so the menu and the pause screen can copy the same set
	/// into their own fields.
	/// </summary>
	class Options
	{
		public UIOptionsTab tab;
		public UIObjectToggleButton fx;
		public UIObjectToggleButton music;
		public UISprite tilt;
		public UISprite touch;
	}

	#region Screens

	static UIGameTouchMode BuildTouchMode(Camera cam)
	{
		// In front of every other UI collider, so the camera's ray meets it first.
		GameObject go = Obj("TouchArea", root, new Vector3(0f, 0f, -50f));
		BoxCollider box = go.AddComponent<BoxCollider>();
		// Measured in pixels to match the UI camera's one-unit-per-pixel scale, so the box covers
		// the whole view.
		box.size = new Vector3(Screen.width, Screen.height, 1f);
		// Starts disabled; while it is off, rays from the UI camera pass on to the buttons behind
		// it.
		box.enabled = false;
		UIGameTouchMode touch = go.AddComponent<UIGameTouchMode>();
		touch.m_uiCamera = cam;
		return touch;
	}

	// One hold-to-confirm popup shared by the menu and the results; the finish callback goes to UIGameManager.
	static ParentalPopup BuildParentalPopup()
	{
		ParentalPopup p = Parental("Parental", root, 0.1f);
		p.tween.eventReceiver = root;
		// The method name has to match the handler on root exactly, spelling included, or the
		// finish message finds no receiver.
		p.tween.callWhenFinished = "FinishTweenParetalPopUp";
		// The popup starts hidden.
		p.tween.gameObject.SetActive(false);
		return p;
	}

	/// <summary>
	/// Menu buttons send their click to the menu object itself, except the story-end button, which
	/// targets root so the component there handles ShowStoryEnd.
	/// </summary>
	static UIMainMenuScreen BuildMenu(ParentalPopup parental)
	{
		GameObject go = Obj("MenuScreen", root);
		UIMainMenuScreen menu = go.AddComponent<UIMainMenuScreen>();
		menu.linkURL = "https://example.com/parents";
		menu.mayaAnim = GameWorld.MenuBee;
		menu.willyAnim = GameWorld.MenuWilly;
		// bee starts as the first look, the one GameWorld leaves active; the second look is built
		// switched off.
		menu.bee = menu.mayaAnim;

		BuildLogo(go);
		Button("PlayButton", go, go, "Play", "menuPlay", 0f, -60f);
		Button("MissionsButton", go, go, "Missions", "menuMissions", -120f, -150f);
		Button("StoreButton", go, go, "Store", "menuStore", 120f, -150f);
		menu.zoomButton = Button("ZoomButton", go, go, "ZoomCollectibles", "menuCollectibles", 300f, -60f);
		menu.storyEndButton = Button("StoryEndButton", go, root, "ShowStoryEnd", "menuStoryEnd", -300f, -60f);
		Button("BeeButton", go, go, "BeeMenuClicked", "menuBee", 0f, 60f);

		// An empty prefix leaves the menu's option objects unprefixed, while the pause screen
		// passes "Pause", which keeps the two sets' names distinct.
		Options o = OptionsTab(go, "", "ControlModeButton");
		GameObject tab = o.tab.gameObject;
		menu.optionsTab = o.tab;
		menu.fxButton = o.fx;
		menu.musicButton = o.music;
		menu.accelerometerButton = o.tilt;
		menu.touchButton = o.touch;
		// Both states use the same text key, so this toggle's label reads the same on and off.
		menu.playerButton = Toggle("PlayerButton", tab, go, "TogglePlayer", "optionPlayer", "optionPlayer", -150f, -150f);
		menu.easyModeButton = Toggle("EasyModeButton", tab, go, "ToggleEasyMode", "optionEasyOn", "optionEasyOff", -150f, -200f);
		// Hold buttons have a text key but no click target or method; they carry the
		// parental-control button component instead.
		menu.parentalLinkButton = HoldButton("LinkButton", tab, "menuLink", -150f, -250f);
		menu.moreGamesButton = HoldButton("MoreGamesButton", tab, "menuMoreGames", -150f, -300f);

		menu.parentControlPopup = parental.tween;
		menu.waitTimeSlider = parental.bar;
		menu.parentControlLabel = parental.label;
		return menu;
	}

	/// <summary>
	/// Holds only an English logo, so the selector has a single entry to choose from.
	/// </summary>
	static void BuildLogo(GameObject parent)
	{
		GameObject go = Obj("MenuLogo", parent, new Vector3(0f, 190f, 0f));
		UILogoSelector selector = go.AddComponent<UILogoSelector>();
		selector.logos = new List<UIMenuLogo>();
		GameObject logo = Obj("LogoEnglish", go);
		logo.AddComponent<UIMenuLogo>().logoLanguage = SystemLanguage.English;
		Label("LogoTitle", logo, "gameTitle", 0f, 0f);
		// Read back with GetComponent because the component added above was not kept.
		selector.logos.Add(logo.GetComponent<UIMenuLogo>());
	}

	static UIPauseScreen BuildPause()
	{
		GameObject go = Obj("PauseScreen", root);
		UIPauseScreen pause = go.AddComponent<UIPauseScreen>();
		// Reads the field Build set from BuildTouchMode, so the touch mode must be built before
		// the pause screen.
		pause.gameTouchMode = manager.uiGameTouchMode;
		Label("PauseTitle", go, "pauseTitle", 0f, 180f);
		Button("ResumeButton", go, go, "Resume", "pauseResume", 0f, 80f);
		Button("PauseRestartButton", go, go, "Restart", "pauseRestart", 0f, 0f);
		Button("PauseMissionsButton", go, go, "Missions", "pauseMissions", 0f, -80f);
		Button("QuitButton", go, go, "QuitGame", "pauseQuit", 0f, -160f);

		Options o = OptionsTab(go, "Pause", "PauseControlButton");
		pause.optionsTab = o.tab;
		pause.fxButton = o.fx;
		pause.musicButton = o.music;
		pause.accelerometerButton = o.tilt;
		pause.touchButton = o.touch;
		return pause;
	}

	static UIHelpScreen BuildHelp()
	{
		// A title, a text and a close button that sends Close to the screen itself.
		GameObject go = Obj("HelpScreen", root);
		UIHelpScreen help = go.AddComponent<UIHelpScreen>();
		Label("HelpTitle", go, "helpTitle", 0f, 180f);
		Label("HelpText", go, "helpText", 0f, 40f);
		Button("HelpCloseButton", go, go, "Close", "helpClose", 0f, -180f);
		return help;
	}

	static UIMissionScreen BuildMissions()
	{
		GameObject go = Obj("MissionsScreen", root);
		UIMissionScreen screen = go.AddComponent<UIMissionScreen>();
		// z 10 puts the background behind the title and buttons at z 0, as seen from the UI camera
		// at z -100.
		screen.background = Obj("MissionsBackground", go, new Vector3(0f, 0f, 10f));
		Sprite<UISprite>("MissionsBackgroundSprite", screen.background, "missionsBackground", 0f, 0f);
		Label("MissionsTitle", go, "missionsTitle", 0f, 210f);
		GameObject rows = Obj("MissionRows", go);
		// Back and continue both send Close; only their text keys differ.
		screen.backButton = Button("MissionsBackButton", go, go, "Close", "missionsBack", -150f, -210f);
		screen.continueButton = Button("MissionsContinueButton", go, go, "Close", "missionsContinue", 150f, -210f);
		UIMissionAnimation anim = new UIMissionAnimation();
		// The prefab is not under root, which is why Build sets its layer with a separate call;
		// new rows are given MissionRows as their parent.
		anim.missionPrefab = BuildMissionRowPrefab();
		anim.missionsParent = rows.transform;
		screen.missionAnimation = anim;
		return screen;
	}

	// A mission row asset; the rows slide out (from -> to) and back when a completed mission is replaced.
	static UIMission BuildMissionRowPrefab()
	{
		GameObject go = Engine.NewPrefab("MissionRow");
		TweenPosition tween = go.AddComponent<TweenPosition>();
		// One screen width to the right, so a row that reaches it is out of view.
		tween.to = new Vector3(Screen.width, 0f, 0f);
		tween.duration = 0.4f;
		// Both tweens start disabled, so nothing moves or fades until one is played.
		tween.enabled = false;
		UIMission row = go.AddComponent<UIMission>();
		FillMission(row, go, "Mission");
		// The completed mark sits at the row's right end, x 280; its tween fades it in from alpha
		// 0.
		row.completed = Sprite<UISprite>("MissionDone", go, "missionCompleted", 280f, 0f);
		TweenAlpha alpha = row.completed.gameObject.AddComponent<TweenAlpha>();
		alpha.from = 0f;
		alpha.duration = 0.4f;
		alpha.enabled = false;
		return row;
	}

	/// <summary>
	/// Shared by the row prefab and the HUD's mission popup; the prefix keeps their child names
	/// apart.
	/// </summary>
	static void FillMission(UIMission row, GameObject go, string prefix)
	{
		row.reward = Text(prefix + "Reward", go, -300f, 0f);
		row.description = Text(prefix + "Description", go, 0f, 20f);
		row.missionCounter = Text(prefix + "Counter", go, 0f, -20f);
		row.icons = new List<MeshRenderer>();
		GameObject icons = Obj(prefix + "Icons", go, new Vector3(-220f, 0f, 0f));
		// One renderer object per icon name, named after it, all grouped under one Icons object at
		// x -220.
		foreach (string icon in missionIcons)
		{
			row.icons.Add(Obj(icon, icons).AddComponent<MeshRenderer>());
		}
	}

	static UIEquipScreen BuildEquip()
	{
		GameObject go = Obj("EquipScreen", root);
		UIEquipScreen equip = go.AddComponent<UIEquipScreen>();
		equip.time = 3f;
		Label("EquipTitle", go, "equipTitle", 0f, 180f);
		Label("EquipCoinsTitle", go, "equipCoins", -80f, 130f);
		equip.totalCoins = Text("EquipCoinsLabel", go, 80f, 130f);
		// Ids and buttons pair by index: silverHive with EquipItem1, goldenHive with EquipItem2
		// and extraChance with ExtraChanceButton; the ids match consumables in GameWorld's
		// inventory.
		equip.earlyConsumableItemIds = new List<string> { "silverHive", "goldenHive" };
		equip.lateConsumableItemIds = new List<string> { "extraChance" };
		equip.earlyConsumableItemButtons = new List<UIConsumableItemButtom>
		{
			Consumable("EquipItem1", go, equip, -150f),
			Consumable("EquipItem2", go, equip, 150f)
		};
		equip.lateConsumableItemButtons = new List<UIConsumableItemButtom> { Consumable("ExtraChanceButton", go, equip, 0f) };
		Button("EquipCloseButton", go, go, "InstantClose", "equipClose", 0f, -180f);
		return equip;
	}

	static UIConsumableItemButtom Consumable(string name, GameObject parent, UIEquipScreen equip, float x)
	{
		// No click target or method; every consumable button shows the same "equipUse" text key
		// and gets its own price label 50 units below.
		GameObject go = Button(name, parent, null, null, "equipUse", x, 0f);
		UIConsumableItemButtom button = go.AddComponent<UIConsumableItemButtom>();
		// Each button keeps a link to the equip screen it belongs to.
		button.manager = equip;
		button.description = Text(name + "Price", go, 0f, -50f);
		return button;
	}

	static UIHud BuildHud()
	{
		GameObject go = Obj("Hud", root);
		UIHud hud = go.AddComponent<UIHud>();
		hud.popupRetractTime = 2f;
		// Single-element arrays, since these fields take arrays of labels.
		hud.distanceLabel = new UILabel[] { Text("DistanceLabel", go, 300f, 210f) };
		hud.honeyCollected = new UILabelAnimation();
		hud.honeyCollected.updateSeconds = 1;
		hud.honeyCollected.labels = new UILabel[] { Text("HoneyLabel", go, -300f, 210f) };
		// The particle starts on the honey label, and the target sits 40 units to its left.
		hud.honeyParticle = Obj("HoneyParticle", go, new Vector3(-300f, 210f, 0f)).AddComponent<ParticleSystem>();
		GameObject target = Obj("HoneyTarget", go, new Vector3(-340f, 210f, 0f));
		Anim(target, "honeyTarget", 0.3f);
		hud.targetPosition = target.transform;
		hud.honeySlider = Obj("HoneyBar", go, new Vector3(-300f, 170f, 0f)).AddComponent<UISlider>();
		hud.honeyBackground = Sprite<UISprite>("HoneyBarBackground", hud.honeySlider.gameObject, "honeyBar", 0f, 0f);
		// A red ping-pong flash on the honey bar background, disabled until something enables it.
		TweenColor warn = hud.honeyBackground.gameObject.AddComponent<TweenColor>();
		warn.to = Color.red;
		warn.style = UITweener.Style.PingPong;
		warn.duration = 0.5f;
		warn.enabled = false;

		hud.hearts = new List<UIHudHeart>();
		// Three hearts at x -100, 0 and 100, named Heart1 to Heart3.
		for (int i = 0; i < 3; i++)
		{
			hud.hearts.Add(Heart("Heart" + (i + 1), go, -100f + i * 100f));
		}

		GameObject collectible = Obj("CollectiblePopup", go, new Vector3(0f, 400f, 0f));
		// Starts above the view and slides down to y 150; on a 768-high screen the top edge is
		// 384, so 400 is just out of sight.
		hud.collectiblePopup = Slide(collectible, new Vector3(0f, 400f, 0f), new Vector3(0f, 150f, 0f));
		hud.collectibleLabel = Text("CollectiblePopupLabel", collectible, 0f, 0f);
		hud.collectibleKeys = CollectibleKeys();
		hud.collectibleIcons = CollectibleIcons("HudCollectible", collectible);

		GameObject mission = Obj("MissionPopup", go, new Vector3(0f, -400f, 0f));
		// Mirror of the collectible popup: it moves from y -400, below the view, up to -150.
		hud.missionPopup = Slide(mission, new Vector3(0f, -400f, 0f), new Vector3(0f, -150f, 0f));
		// The popup uses the same UIMission layout as a mission row, filled by FillMission.
		hud.missionCompleted = mission.AddComponent<UIMission>();
		FillMission(hud.missionCompleted, mission, "MissionPopup");
		hud.missionCompleted.completed = Sprite<UISprite>("MissionPopupDone", mission, "missionCompleted", 280f, 0f);

		Button("PauseButton", go, go, "Pause", "hudPause", 350f, 150f);
		Button("HelpButton", go, go, "HelpClicked", "hudHelp", 350f, 80f);

		// Outside the HUD, so opening the HUD does not show it; UIHud.Open shows it on the first race.
		GameObject tutorial = Obj("HudTutorial", root, new Vector3(0f, 0f, -5f));
		tutorial.AddComponent<UITimeStopPopUp>();
		Label("HudTutorialText", tutorial, "hudTutorial", 0f, 50f);
		// The close button sends its message to the HUD object, not to the tutorial window.
		Button("TutorialCloseButton", tutorial, go, "CloseTutorialWindow", "tipClose", 0f, -150f);
		tutorial.SetActive(false);
		hud.tutorial = tutorial;
		// hiddenRose holds the tutorial window as its only entry.
		hud.hiddenRose = new List<GameObject> { tutorial };
		return hud;
	}

	static UIHudHeart Heart(string name, GameObject parent, float x)
	{
		GameObject go = Obj(name, parent, new Vector3(x, 170f, 0f));
		UIHudHeart heart = go.AddComponent<UIHudHeart>();
		// On and off sprites overlap at one spot, and both run the heartBeat animation.
		heart.heartOn = Sprite<UISprite>(name + "On", go, "heartOn", 0f, 0f);
		heart.heartOff = Sprite<UISprite>(name + "Off", go, "heartOff", 0f, 0f);
		Anim(heart.heartOn.gameObject, "heartBeat", 0.5f);
		Anim(heart.heartOff.gameObject, "heartBeat", 0.5f);
		// An empty object that stands for the heart's effect.
		heart.heartEffect = Obj(name + "Effect", go);
		return heart;
	}

	static UIResultScreen BuildResult(ParentalPopup parental)
	{
		GameObject go = Obj("ResultScreen", root);
		UIResultScreen result = go.AddComponent<UIResultScreen>();
		// Like the missions background, z 10 keeps it behind the labels.
		result.willyBackground = Obj("WillyBackground", go, new Vector3(0f, 0f, 10f));
		Sprite<UISprite>("WillyBackgroundSprite", result.willyBackground, "willyBackground", 0f, 0f);
		Label("ResultTitle", go, "resultsTitle", 0f, 220f);
		Label("ResultDistanceTitle", go, "resultsDistance", -150f, 160f);
		Label("ResultBestTitle", go, "resultsBest", -150f, 110f);
		Label("ResultCoinsTitle", go, "resultsCoins", -150f, 60f);
		result.distance = new UILabelAnimation();
		// Distance and coins count up over 2 seconds, against 1 for the HUD honey label.
		result.distance.updateSeconds = 2;
		result.distance.labels = new UILabel[] { Text("ResultDistanceLabel", go, 100f, 160f) };
		result.bestDistance = new UINewRecordAnimation();
		result.bestDistance.labels = new UILabel[] { Text("ResultBestLabel", go, 100f, 110f) };
		// On the best-distance label: it scales down from double size when played, and it starts
		// disabled.
		TweenScale record = result.bestDistance.labels[0].gameObject.AddComponent<TweenScale>();
		record.from = new Vector3(2f, 2f, 1f);
		record.duration = 0.5f;
		record.enabled = false;
		result.bestDistance.tweenTarget = record.transform;
		result.totalCoins = new UILabelAnimation();
		result.totalCoins.updateSeconds = 2;
		result.totalCoins.labels = new UILabel[] { Text("ResultCoinsLabel", go, 100f, 60f) };

		GameObject found = Obj("ResultCollectible", go, new Vector3(0f, -20f, 0f));
		TweenScale pop = found.AddComponent<TweenScale>();
		// The found-collectible group pops in from a tenth of its size.
		pop.from = new Vector3(0.1f, 0.1f, 1f);
		pop.duration = 0.4f;
		pop.enabled = false;
		result.collectible = new UICollectibleAnimation();
		result.collectible.title = Text("ResultCollectibleTitle", found, 0f, 30f);
		result.collectible.desc = Text("ResultCollectibleDesc", found, 0f, -10f);
		result.collectible.notCollected = Text("ResultNotCollected", found, 0f, -50f);
		result.collectible.tweenTarget = pop;
		// Keys and icons come from the same count, so index i of each refers to the same
		// collectible.
		result.collectible.collectibleKeys = CollectibleKeys();
		result.collectible.collectibleIcons = CollectibleIcons("ResultCollectible", found);

		result.skipButtons = new List<GameObject> { Button("ResultSkipButton", go, go, "Skip", "resultsSkip", 0f, -200f) };
		result.parentalButtonFacebook = HoldButton("FacebookButton", go, "resultsFacebook", 300f, 60f);
		result.parentalButtonTwitter = HoldButton("TwitterButton", go, "resultsTwitter", 300f, 0f);
		result.parentalButtonLeaderboard = HoldButton("RankButton", go, "resultsRank", 300f, -60f);
		// The leaderboard hold button is left out of this list, unlike the other two hold buttons.
		result.buttons = new List<GameObject>
		{
			LeaveButton("ResultRestartButton", go, "Restart", "resultsRestart", -250f),
			LeaveButton("ResultMenuButton", go, "Quit", "resultsMenu", -80f),
			LeaveButton("ResultUpgradesButton", go, "Upgrades", "resultsUpgrades", 90f),
			result.parentalButtonFacebook.gameObject,
			result.parentalButtonTwitter.gameObject
		};
		result.parentControlPopup = parental.tween;
		result.waitTimeSlider = parental.bar;
		result.parentControlLabel = parental.label;
		BuildResultTip(result, go);
		return result;
	}

	// A results button that leaves the screen; it first closes the tip window, which sits outside the screen.
	static GameObject LeaveButton(string name, GameObject screen, string functionName, string key, float x)
	{
		// All three leave buttons sit in one row at y -150, spaced out by x.
		GameObject go = Button(name, screen, screen, "CloseTutorialWindow", key, x, -150f);
		Message(go, screen, functionName);
		return go;
	}

	// The tip window after the results; outside the screen so opening the results does not show it.
	static void BuildResultTip(UIResultScreen result, GameObject screen)
	{
		// z -5 puts the tip in front of the screens at z 0.
		GameObject tip = Obj("ResultTip", root, new Vector3(0f, 0f, -5f));
		result.tutorial = tip;
		// Each tip part starts hidden on its own, so the groups handed to the result screen can be
		// switched on one by one; the window itself is hidden last.
		result.tutorialLabels = Hidden(Label("ResultTipTitle", tip, "tipTitle", 0f, 150f).gameObject);
		result.lotOfHoney = new List<GameObject>
		{
			Hidden(Label("ShopTipText", tip, "tipLotOfHoney", 0f, 50f).gameObject),
			Hidden(Button("SkipTipButton", tip, screen, "SkipTip", "tipSkip", 0f, -100f))
		};
		result.foundRose = new List<GameObject>
		{
			Hidden(Label("RoseTipText", tip, "tipFoundRose", 0f, 50f).gameObject),
			Hidden(Button("NextTipButton", tip, screen, "NextFlowersMissions", "tipNext", 0f, -100f))
		};
		result.persistentRose = new List<GameObject> { Hidden(Sprite<UISprite>("RoseTipIcon", tip, "rose", -300f, 50f).gameObject) };
		result.reminder = new List<GameObject> { Hidden(Label("ReminderTipText", tip, "tipReminder", 0f, 0f).gameObject) };
		// The close button is the one part inside the window that is not hidden.
		Button("TipCloseButton", tip, screen, "CloseTutorialWindow", "tipClose", 0f, -180f);
		tip.SetActive(false);
	}

	/// <summary>
	/// One page per key; each page gets the same fade and stays idle until its ChangeImageAnimation
	/// is enabled.
	/// </summary>
	static UIStoryScreen BuildStory(string name, string[] keys)
	{
		GameObject go = Obj(name, root);
		UIStoryScreen story = go.AddComponent<UIStoryScreen>();
		story.individualScreenTime = 3f;
		story.storyPage = new ChangeImageAnimation[keys.Length];
		for (int i = 0; i < keys.Length; i++)
		{
			// A page fades in when its ChangeImageAnimation is enabled and out on FadeOut; each tween end calls OnAnimationEnd.
			GameObject page = Obj(name + "Page" + (i + 1), go);
			UITexture texture = page.AddComponent<UITexture>();
			// Texture and label both start at alpha 0, so no page shows before its fade runs.
			texture.alpha = 0f;
			TweenAlpha fade = page.AddComponent<TweenAlpha>();
			fade.from = 0f;
			fade.duration = 0.5f;
			fade.eventReceiver = go;
			fade.callWhenFinished = "OnAnimationEnd";
			fade.enabled = false;
			page.AddComponent<UIStoryLabel>().Page = texture;
			Label(name + "Text" + (i + 1), page, keys[i], 0f, -180f).alpha = 0f;
			ChangeImageAnimation change = page.AddComponent<ChangeImageAnimation>();
			change.enabled = false;
			story.storyPage[i] = change;
		}
		// The story screen starts inactive.
		go.SetActive(false);
		return story;
	}

	static UIControlModePopUp BuildControlModePopup()
	{
		// z -5 places the popup in front of the screens at z 0.
		GameObject go = Obj("ControlModePopup", root, new Vector3(0f, 0f, -5f));
		UIControlModePopUp popup = go.AddComponent<UIControlModePopUp>();
		popup.uiGameTouchMode = manager.uiGameTouchMode;
		Label("ControlModeTitle", go, "controlTitle", 0f, 150f);
		Button("TiltModeButton", go, go, "AccelerometerMode", "controlTiltMode", -200f, 0f);
		Button("TouchModeButton", go, go, "TouchMode", "controlTouchMode", 200f, 0f);
		GameObject dontAsk = Button("DontAskButton", go, go, "CanShowControlSelection", "controlDontAsk", 0f, -150f);
		popup.checkedSprite = Sprite<UISprite>("DontAskCheck", dontAsk, "checkmark", -150f, 0f);
		// The checkmark is a child of the don't-ask button and starts hidden.
		popup.checkedSprite.enabled = false;
		go.SetActive(false);
		return popup;
	}

	// UIPopup hides itself in Awake and shows on UIPopup.ShowPopup.
	static void BuildMessagePopup()
	{
		// z -20 puts it in front of the -5 popups, while the touch area at -50 stays in front of
		// everything.
		GameObject go = Obj("MessagePopup", root, new Vector3(0f, 0f, -20f));
		UIPopup popup = go.AddComponent<UIPopup>();
		popup.titleLabel = Text("MessagePopupTitle", go, 0f, 100f);
		popup.descLabel = Text("MessagePopupText", go, 0f, 0f);
		Button("PopupOkButton", go, go, "ButtonClicked", "popupOk", 0f, -150f);
	}

	// Found collectibles as flowers beside the menu bee; CollectiblesManager shows those found.
	static List<GameObject> BuildMenuCollectibles()
	{
		// No parent, so the garden is a world object outside root, placed in world units rather
		// than pixels.
		GameObject go = Obj("MenuGarden", null, new Vector3(0f, 0.3f, 1.5f));
		List<GameObject> list = new List<GameObject>();
		for (int i = 0; i < collectibleCount; i++)
		{
			// x = -2.8 + i × 0.8, so eight flowers run from -2.8 to 2.8, centred on 0.
			GameObject c = Obj("MenuFlower" + (i + 1), go, new Vector3(-2.8f + i * 0.8f, 0f, 0f));
			// The material names match those of the collectible pieces built in GameWorld.
			c.AddComponent<MeshRenderer>().sharedMaterial = new Material("Collectible" + (i + 1));
			// Every flower starts off.
			c.SetActive(false);
			list.Add(c);
		}
		return list;
	}

	#endregion

	#region Widgets

	static UIShopParentalControlButton HoldButton(string name, GameObject parent, string key, float x, float y)
	{
		// Built with no click target or method, only a text key, then given the parental-control
		// button component.
		return Button(name, parent, null, null, key, x, y).AddComponent<UIShopParentalControlButton>();
	}

	static UIObjectToggleButton Toggle(string name, GameObject parent, GameObject target, string functionName, string onKey, string offKey, float x, float y)
	{
		// The button gets no text key of its own; its two labels carry the on and off text.
		GameObject go = Button(name, parent, target, functionName, null, x, y);
		UIObjectToggleButton toggle = go.AddComponent<UIObjectToggleButton>();
		toggle.on = Label(name + "On", go, onKey, 0f, 0f).gameObject;
		toggle.off = Label(name + "Off", go, offKey, 0f, 0f).gameObject;
		// Starts in the on state, with the on label shown and the off label hidden.
		toggle.off.SetActive(false);
		return toggle;
	}

	// The options tab of the menu and the pause screen.
	static Options OptionsTab(GameObject screen, string prefix, string controlName)
	{
		// The closed position is x -370; Slide moves the tab to x -150 when it opens.
		Vector3 closed = new Vector3(-370f, 170f, 0f);
		GameObject tab = Obj(prefix + "OptionsTab", screen, closed);
		// A 120 by 120 collider makes the tab itself clickable.
		tab.AddComponent<BoxCollider>().size = new Vector3(120f, 120f, 1f);
		Label(prefix + "OptionsTabLabel", tab, "menuOptions", 0f, 0f);
		Options o = new Options();
		o.tab = tab.AddComponent<UIOptionsTab>();
		o.tab.tween = Slide(tab, closed, new Vector3(-150f, 170f, 0f));
		o.fx = Toggle(prefix + "SoundButton", tab, screen, "ToggleSound", "optionSoundOn", "optionSoundOff", -150f, 0f);
		o.music = Toggle(prefix + "MusicButton", tab, screen, "ToggleMusic", "optionMusicOn", "optionMusicOff", -150f, -50f);
		// The control button holds both mode icons, tilt at x -60 and touch at x 60.
		GameObject control = Button(controlName, tab, screen, "SwitchGameControlMode", "optionControl", -150f, -100f);
		o.tilt = Sprite<UISprite>(prefix + "TiltIcon", control, "controlTilt", -60f, 0f);
		o.touch = Sprite<UISprite>(prefix + "TouchIcon", control, "controlTouch", 60f, 0f);
		return o;
	}

	static List<string> CollectibleKeys()
	{
		// Keys collectible1 to collectibleN with N = collectibleCount, the same names
		// CollectibleIcons uses as sprite names.
		List<string> keys = new List<string>();
		for (int i = 0; i < collectibleCount; i++)
		{
			keys.Add("collectible" + (i + 1));
		}
		return keys;
	}

	static List<GameObject> CollectibleIcons(string prefix, GameObject parent)
	{
		List<GameObject> icons = new List<GameObject>();
		for (int i = 0; i < collectibleCount; i++)
		{
			// Every icon stacks at x -200 under the given parent.
			icons.Add(Sprite<UISprite>(prefix + "Icon" + (i + 1), parent, "collectible" + (i + 1), -200f, 0f).gameObject);
		}
		return icons;
	}

	static GameObject Hidden(GameObject go)
	{
		// Returns the same object, so hiding can be written inline.
		go.SetActive(false);
		return go;
	}

	#endregion
}
