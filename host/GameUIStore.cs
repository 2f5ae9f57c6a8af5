// Game scene, part 3: store, zoom-collectibles, album and credits screens and the menu buttons that reach them (built in code).
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using static SceneKit;

public static class GameUIStore
{
	public static UIStoreScreen StoreScreen;
	public static UIZoomCollectibles ZoomScreen;

	/// <summary>
	/// Each row built from the packs list gets its own copy of these ids (see the row loop in
	/// BuildStore), so changing one row's list never touches this array.
	/// </summary>
	static readonly string[] PackIds = { "thekla", "doubleHoney", "easyMode", "willy" };
	// Album tabs in Collectable.Category order.
	static readonly string[] Categories = { "Facts", "Pictures", "Soundtracks", "Wallpapers" };
	/// <summary>
	/// Parallel to Categories: entry i is the component type for album tab i. The loop in
	/// BuildAlbum runs over Categories.Length, so this array must be at least as long and in the
	/// same order, or it throws or pairs a tab with the wrong item type.
	/// </summary>
	static readonly System.Type[] AlbumItems = { typeof(UIFactCollectable), typeof(UIPictureCollectable), typeof(UISoundtrackCollectable), typeof(UIWallpaperCollectable) };

	public static void Build(GameObject uiRoot, GameObject menuScreen)
	{
		// StoreScreen and ZoomScreen stay null until Build has run.
		StoreScreen = BuildStore(uiRoot);
		ZoomScreen = BuildZoom(uiRoot);
		// BuildAlbum and BuildCredits run as arguments, before MenuButton's body, so their back
		// buttons already exist when MenuButton looks them up by name. The two menu buttons sit at
		// x -330 and 330 on the same row.
		MenuButton("AlbumButton", menuScreen, BuildAlbum(uiRoot), "AlbumBackButton", "menuAlbum", -330f);
		MenuButton("CreditsButton", menuScreen, BuildCredits(uiRoot), "CreditsBackButton", "menuCredits", 330f);
	}

	// Nothing in the game opens album and credits, so the menu button switches its screen on with a disabled
	// UIObjectToggleButton, then sends it Open; the screen's back button clicks the toggle again.
	static void MenuButton(string name, GameObject menu, UIScreen screen, string back, string key, float x)
	{
		GameObject go = Obj(name, menu, new Vector3(x, -210f, 0f));
		go.AddComponent<BoxCollider>().size = new Vector3(160f, 50f, 1f);
		UIObjectToggleButton toggle = go.AddComponent<UIObjectToggleButton>();
		toggle.enabled = false;
		toggle.on = Sprite<UISprite>(name + "Icon", go, "menuIcon", -60f, 0f).gameObject;
		toggle.off = screen.gameObject;
		Message(go, screen.gameObject, "Open");
		Label(name + "Label", go, key, 0f, 0f);
		// Find returns null when the screen has no child named back, and .gameObject then throws.
		// The names must match the Button calls in BuildAlbum and BuildCredits, which give those
		// back buttons no message of their own, so this one is their only action.
		Message(screen.transform.Find(back).gameObject, go, "OnClick");
	}

	#region Store

	static UIStoreScreen BuildStore(GameObject uiRoot)
	{
		GameObject go = Obj("StoreScreen", uiRoot);
		UIStoreScreen store = go.AddComponent<UIStoreScreen>();
		Label("StoreTitle", go, "storeTitle", 0f, 210f);
		Label("StoreCoinsTitle", go, "storeCoins", 220f, 210f);
		store.coinsLabel = Text("StoreCoins", go, 320f, 210f);
		// The back button sends Close to the store object itself.
		Button("StoreBackButton", go, go, "Close", "storeBack", -320f, 210f);
		Button("StoreRestoreButton", go, null, null, "storeRestore", 300f, -210f).AddComponent<UIStoreRestoreButton>();

		GameObject header = Sprite<UISprite>("StoreHeader", go, "tabHeader", 0f, 0f).gameObject;
		// The header slides between x -100 and 100, the same x values as the two tab buttons
		// below, and both tabs share this tween.
		store.headerTween = Slide(header, new Vector3(-100f, 130f, 0f), new Vector3(100f, 130f, 0f));
		store.tabBar = Child<UITabBar>("StoreTabs", go);
		store.tabBar.tabs = new List<UITabBar.Tab>();
		// Extras hides at x -1000 and Upgrades at +1000, so the two views slide in from opposite
		// sides.
		UIDraggablePanel extras = Tab(store.tabBar, go, "ButtonExtras", "storeExtras", "Extras", "Extras", -100f, store.headerTween, new Vector3(-1000f, 0f, 0f));
		UIDraggablePanel upgrades = Tab(store.tabBar, go, "ButtonUpgrades", "storeUpgrades", "Upgrades", "Upgrades", 100f, store.headerTween, new Vector3(1000f, 0f, 0f));

		// The five Extras lists stack 70 apart (90, 20, -50, -120, -190). Permanents and packs
		// share Item.Category.Permanent, and consumables and coins share Consumable, so the
		// category alone does not tell these lists apart.
		UIStoreList consumables = StoreList("ConsumablesList", extras, Item.Category.Consumable, ConsumablePrefab(), 90f);
		UIStoreList permanents = StoreList("PermanentsList", extras, Item.Category.Permanent, PermanentPrefab<UIStorePermanentItem>("PermanentItem"), 20f);
		UIStoreList packs = StoreList("PacksList", extras, Item.Category.Permanent, PermanentPrefab<UIStorePermanentItemPack>("PackItem"), -50f);
		UIStoreList equippables = StoreList("EquippablesList", extras, Item.Category.Equippable, EquippablePrefab(), -120f);
		UIStoreList coins = StoreList("CoinsList", extras, Item.Category.Consumable, ItemPrefab<UIStoreCoinsItem>("CoinsItem").gameObject, -190f);
		UIStoreList levels = StoreList("UpgradesList", upgrades, Item.Category.Upgradable, UpgradePrefab(), 60f);

		// One list item per inventory item (the scene's Item objects), by kind; coin packs are the consumables paid with real money.
		foreach (GameObject itemObject in Engine.SceneObjects())
		{
			Item item = itemObject.GetComponent<Item>();
			if (item == null)
			{
				continue;
			}
			// EquippableItem derives from PermanentItem, so the equippable test must come before
			// the permanent one, or equippables would fall into permanents. For example,
			// "fourPack" goes to packs, and a non-upgradable, non-permanent item with an InAppItem
			// component goes to coins.
			UIStoreList list = item is UpgradableItem ? levels : item is EquippableItem ? equippables
				: item is PermanentItem ? (item.ID == "fourPack" ? packs : permanents)
				: item.GetComponent<InAppItem>() != null ? coins : consumables;
			// Made now, so their Awake (which reads id) runs with the rest of the scene.
			GameObject row = list.CreateItem();
			// Rename touches only descendants, so the row itself is named on the next line. With
			// id "beanie", child "Equip" becomes "beanieEquip" and its child "EquipLabel" becomes
			// "beanieEquipLabel".
			Rename(row.transform, item.ID);
			row.name = item.ID + "Item";
			// Inactive children are included, so nested store items also get the id, such as the
			// Buy button inside an upgrade row's board.
			foreach (UIStoreItem storeItem in row.GetComponentsInChildren<UIStoreItem>(true))
			{
				storeItem.id = item.ID;
			}
			UIStorePermanentItemPack pack = row.GetComponent<UIStorePermanentItemPack>();
			if (pack != null)
			{
				pack.packIds = new List<string>(PackIds);
			}
		}
		// Read only after every row exists. Upgrade rows and their Buy buttons are UIStoreItems
		// too, so upgrade rows appear in both lists.
		store.storeItems = new List<UIStoreItem>(go.GetComponentsInChildren<UIStoreItem>(true));
		store.upgradeItems = new List<UIStoreUpgradeItem>(go.GetComponentsInChildren<UIStoreUpgradeItem>(true));

		// Shown by UIStoreScreen.OnHoldBehaviour's toggles; stays on, scaled down, while closed.
		ParentalPopup parental = Parental("StoreParental", go, 0.01f);
		store.parentControlPopup = parental.tween;
		store.parentControlLabel = parental.label;
		store.waitTimeSlider = parental.bar;
		return store;
	}

	static UIStoreList StoreList(string name, UIDraggablePanel panel, Item.Category category, GameObject prefab, float y)
	{
		// Every list sits at x -300 in its panel, and only y differs between them.
		GameObject go = Obj(name, panel.gameObject, new Vector3(-300f, y, 0f));
		UIStoreList list = go.AddComponent<UIStoreList>();
		list.title = name;
		list.category = category;
		list.panel = panel;
		list.grid = go.AddComponent<UIGrid>();
		list.prefabs = new List<GameObject> { prefab };
		// The prefab and all its descendants get the UI layer.
		SetLayer(prefab.transform);
		return list;
	}

	// Children of a list item copy get the item id in front of their names (e.g. "beanieEquip").
	static void Rename(Transform t, string id)
	{
		foreach (Transform child in t)
		{
			child.name = id + child.name;
			Rename(child, id);
		}
	}

	// A list item asset: hold to buy (a short tap shows the parental popup) unless it has a board; title, description, price, icon.
	static T ItemPrefab<T>(string name, bool board = false) where T : UIStoreItem
	{
		GameObject go = Engine.NewPrefab(name);
		go.AddComponent<BoxCollider>().size = new Vector3(180f, 80f, 1f);
		T item = go.AddComponent<T>();
		// Board items (upgrades) are not held to buy themselves; their Buy button is.
		item.holdButtonBehaviour = !board;
		// With a board, description and price go under a "Board" child 120 lower, while the title
		// and icon stay on the item. A board price at local y -10 therefore sits at -130 relative
		// to the item.
		GameObject texts = board ? Obj("Board", go, new Vector3(0f, -120f, 0f)) : go;
		item.titleLabel = Text("Title", go, 0f, 30f);
		item.descriptionLabel = Text("Desc", texts, 0f, 10f);
		item.priceLabel = Text("Price", texts, 0f, -10f);
		item.sprite = Sprite<UISprite>("Icon", go, null, -70f, 30f);
		// The lists start empty so the prefab builders below can Add to them.
		item.objectsToMakeUnbuyable = new List<GameObject>();
		item.activeObjectsWhenUnbuyable = new List<GameObject>();
		return item;
	}

	static GameObject ConsumablePrefab()
	{
		UIStoreConsumableItem item = ItemPrefab<UIStoreConsumableItem>("ConsumableItem");
		// The quantity sits right of the title, on the same line (x 70, y 30).
		item.quantityLabel = Text("Quantity", item.gameObject, 70f, 30f);
		return item.gameObject;
	}

	static GameObject PermanentPrefab<T>(string name) where T : UIStoreItem
	{
		T item = ItemPrefab<T>(name);
		// The price goes in objectsToMakeUnbuyable and an "Owned" label in
		// activeObjectsWhenUnbuyable. Both sit at y -10 and share one spot.
		item.objectsToMakeUnbuyable.Add(item.priceLabel.gameObject);
		item.activeObjectsWhenUnbuyable.Add(Label("Owned", item.gameObject, "storeOwned", 0f, -10f).gameObject);
		return item.gameObject;
	}

	// The equip button shows once bought; its sprite and label (not localized) say equip / in use.
	static GameObject EquippablePrefab()
	{
		UIStoreEquippableItem item = ItemPrefab<UIStoreEquippableItem>("EquippableItem");
		item.objectsToMakeUnbuyable.Add(item.priceLabel.gameObject);
		// Equip sends Select to the item's own object. Its key is null, so Button makes no
		// localized label.
		item.equipButton = Button("Equip", item.gameObject, item.gameObject, "Select", null, 0f, -30f);
		item.equipButtonSprite = item.equipButton.AddComponent<UISprite>();
		item.equipButtonLabel = new List<UILabel> { Text("EquipLabel", item.equipButton, 0f, 0f) };
		return item.gameObject;
	}

	// Tap selects the upgrade; the selected one's board holds description, price and the hold-to-buy button.
	static GameObject UpgradePrefab()
	{
		UIStoreUpgradeItem item = ItemPrefab<UIStoreUpgradeItem>("UpgradeItem", true);
		GameObject go = item.gameObject;
		// This is the "Board" object that ItemPrefab made, because board was true.
		item.board = item.priceLabel.transform.parent.gameObject;
		item.availableUpgrades = new List<GameObject>();
		item.purchasedUpgrades = new List<GameObject>();
		// Three level slots at x -40, 0 and 40 (-80 + 40·i for i = 1..3). The available and bought
		// markers for each level share a position.
		for (int i = 1; i <= 3; i++)
		{
			item.availableUpgrades.Add(Sprite<UISprite>("Level" + i, go, "levelSlot", -80f + 40f * i, -10f).gameObject);
			item.purchasedUpgrades.Add(Label("Bought" + i, go, "storeLevelBought", -80f + 40f * i, -10f).gameObject);
		}
		item.selectionRing = Sprite<UISprite>("Ring", go, "selectionRing", 0f, -10f).gameObject;
		item.objectsToMakeUnbuyable.Add(item.priceLabel.gameObject);
		item.activeObjectsWhenUnbuyable.Add(Label("MaxLevel", item.board, "storeMaxLevel", 0f, -10f).gameObject);
		// A second UIStoreItem that reuses the item's labels. The row loop in BuildStore later
		// sets its id, and Rename prefixes its name.
		UIStoreItem buy = Button("Buy", item.board, null, null, "storeHoldToBuy", 0f, -40f).AddComponent<UIStoreItem>();
		buy.holdButtonBehaviour = true;
		buy.titleLabel = item.titleLabel;
		buy.descriptionLabel = item.descriptionLabel;
		buy.priceLabel = item.priceLabel;
		buy.objectsToMakeUnbuyable = new List<GameObject>();
		buy.activeObjectsWhenUnbuyable = new List<GameObject>();
		return go;
	}

	#endregion

	#region Zoom, album, credits

	static UIZoomCollectibles BuildZoom(GameObject uiRoot)
	{
		GameObject go = Obj("ZoomScreen", uiRoot);
		UIZoomCollectibles zoom = go.AddComponent<UIZoomCollectibles>();
		Label("ZoomTitle", go, "zoomTitle", 0f, 210f);
		// Back sends ZoomOut to the zoom screen, which stays inactive until something shows it.
		Button("ZoomBackButton", go, go, "ZoomOut", "zoomBack", -320f, 210f);
		go.SetActive(false);
		return zoom;
	}

	static UICollectableScreen BuildAlbum(GameObject uiRoot)
	{
		// z -30 puts the screen in front of the menu.
		GameObject go = Obj("AlbumScreen", uiRoot, new Vector3(0f, 0f, -30f));
		UICollectableScreen album = go.AddComponent<UICollectableScreen>();
		// Populate (Start) leaves its items off until an Open switches the whole screen on, so the
		// screen starts on and this tween hides it a few frames after Start.
		TweenScale hide = go.AddComponent<TweenScale>();
		// After 0.1 s the tween sends Hide to the screen object itself.
		hide.duration = 0.1f;
		hide.eventReceiver = go;
		hide.callWhenFinished = "Hide";
		Label("AlbumTitle", go, "albumTitle", 0f, 210f);
		album.tabLabel = Text("AlbumTabTitle", go, 0f, 170f);
		Button("AlbumBackButton", go, null, null, "albumBack", -320f, 210f);
		album.tabBar = Child<UITabBar>("AlbumTabs", go);
		album.tabBar.tabs = new List<UITabBar.Tab>();
		album.collectableLists = new List<UICollectableList>();
		for (int i = 0; i < Categories.Length; i++)
		{
			string title = Categories[i];
			// Drops the last letter: "Facts" becomes "Fact" and "Wallpapers" becomes "Wallpaper".
			// Every category name must end in a plural letter.
			string kind = title.Substring(0, title.Length - 1);
			// Tab buttons sit at x -240, -80, 80 and 240 (-240 + 160·i). Keys look like
			// "albumFacts", and no header tween is used.
			UIDraggablePanel panel = Tab(album.tabBar, go, "Album" + title + "Button", "album" + title, title, "Album" + title, -240f + 160f * i, null, new Vector3(1000f, 0f, 0f));
			GameObject listObject = Obj("Album" + title + "List", panel.gameObject, new Vector3(-300f, 60f, 0f));
			UICollectableList list = listObject.AddComponent<UICollectableList>();
			list.title = title;
			list.category = (Collectable.Category)i;
			list.panel = panel;
			list.grid = listObject.AddComponent<UIGrid>();
			// Three items per row, 120 apart vertically.
			list.grid.maxPerLine = 3;
			list.grid.cellHeight = 120f;
			list.acquiredPrefab = CollectablePrefab(kind, AlbumItems[i], true);
			list.availablePrefab = CollectablePrefab(kind, AlbumItems[i], false);
			album.collectableLists.Add(list);
		}

		// z -10 puts the fact popup in front of the album lists; its close button sends Close to
		// the popup.
		GameObject popupObject = Obj("AlbumFactPopup", go, new Vector3(0f, 0f, -10f));
		UICollectablePopUp popup = popupObject.AddComponent<UICollectablePopUp>();
		popup.titleLabel = Text("FactPopupTitle", popupObject, 0f, 80f);
		popup.descriptionLabel = Text("FactPopupText", popupObject, 0f, 20f);
		popup.iconSprite = Sprite<UISprite>("FactPopupIcon", popupObject, null, -200f, 80f);
		Button("FactPopupClose", popupObject, popupObject, "Close", "albumClose", 0f, -100f);
		album.popUp = popup;
		return album;
	}

	// An album item asset; an unlocked one has its action: read the fact, open the picture or wallpaper link, play the track.
	static GameObject CollectablePrefab(string kind, System.Type type, bool unlocked)
	{
		// Names such as "PictureUnlocked" and "PictureLocked" keep the two prefabs of a tab apart.
		GameObject go = Engine.NewPrefab(kind + (unlocked ? "Unlocked" : "Locked"));
		// The cast throws if the type is not a UICollectable, so every entry in AlbumItems must
		// derive from it.
		UICollectable item = (UICollectable)go.AddComponent(type);
		item.titleLabel = Text(kind + "Title", go, 0f, 30f);
		item.descriptionLabel = Text(kind + "Desc", go, 0f, 0f);
		// Both prefabs start with the "locked" icon.
		item.iconSprite = Sprite<UISprite>(kind + "Icon", go, "locked", -70f, 0f);
		if (!unlocked)
		{
			Label(kind + "Locked", go, "albumLocked", 0f, -30f);
		}
		else if (type == typeof(UISoundtrackCollectable))
		{
			// The asset is shared by every track, so it plays the one music alias.
			SoundPlayOnEvent sound = Button(kind + "Play", go, null, null, "albumSoundtrackPlay", 0f, -30f).AddComponent<SoundPlayOnEvent>();
			SoundPlayOnEvent.EventInformation play = new SoundPlayOnEvent.EventInformation();
			play.OnButtonClick = true;
			play.eventType = SoundPlayOnEvent.EventInformation.EventTypeSound.PlayMusic;
			play.audioAlias = "music_intro";
			play.audioAliasList = new List<string>();
			sound.events = new List<SoundPlayOnEvent.EventInformation> { play };
		}
		else
		{
			// Open goes to the item itself; the key is, for example, "albumWallpaperOpen".
			Button(kind + "Open", go, go, "Open", "album" + kind + "Open", 0f, -30f);
		}
		// Set last, so every child added above gets the UI layer.
		SetLayer(go.transform);
		return go;
	}

	// Lines are copies of the two template labels, made in Start under the scrolling roll.
	static UICreditScreen BuildCredits(GameObject uiRoot)
	{
		GameObject go = Obj("CreditsScreen", uiRoot, new Vector3(0f, 0f, -30f));
		UICreditScreen credits = go.AddComponent<UICreditScreen>();
		// This is null if uiRoot has no camera beneath it.
		credits.guiCamera = uiRoot.GetComponentInChildren<Camera>();
		// ReadAllText throws if data/Credits.txt is missing under the application's base
		// directory, and that stops the scene build.
		credits.credits = new TextAsset(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "data", "Credits.txt")));
		credits.normalText = Text("CreditsLine", go, 0f, 0f);
		credits.highlightedText = Text("CreditsHeading", go, 0f, 0f);
		credits.highlightedText.color = Color.yellow;
		credits.lineSpacing = 30f;
		// Screen.height is read once at build time, and the roll starts half a screen below centre
		// before scrolling up.
		GameObject roll = Obj("CreditsRoll", go, new Vector3(0f, -Screen.height / 2f, 0f));
		roll.AddComponent<UIScrollUp>().speed = 40f;
		credits.root = roll.transform;
		Button("CreditsBackButton", go, null, null, "creditsBack", -320f, 210f);
		go.SetActive(false);
		return credits;
	}

	#endregion

	#region Widgets

	// A tab button and its view, which slides in from `hidden`; returns the view's scroll panel.
	static UIDraggablePanel Tab(UITabBar bar, GameObject parent, string buttonName, string key, string title, string prefix, float x, TweenPosition header, Vector3 hidden)
	{
		UITabBar.Tab tab = new UITabBar.Tab();
		// Tab buttons share one row at y 160.
		GameObject button = Obj(buttonName, parent, new Vector3(x, 160f, 0f));
		button.AddComponent<BoxCollider>().size = new Vector3(150f, 50f, 1f);
		tab.button = button.AddComponent<UITabButton>();
		tab.button.headerTween = header;
		// The label's colour tween towards yellow over 0.2 s starts disabled.
		TweenColor color = Label(buttonName + "Label", button, key, 0f, 0f).gameObject.AddComponent<TweenColor>();
		color.to = Color.yellow;
		color.duration = 0.2f;
		color.enabled = false;
		GameObject view = Obj(prefix + "Tab", parent);
		// The view starts at hidden and tweens to its place; the tween is not kept here.
		Slide(view, hidden, Vector3.zero);
		tab.view = view.AddComponent<UITab>();
		tab.view.title = title;
		tab.view.dragPanel = Child<UIDraggablePanel>(prefix + "Panel", view);
		// The order of adds gives the tab's index in the bar.
		bar.tabs.Add(tab);
		return tab.view.dragPanel;
	}

	#endregion
}
