// Jobs played outside a run: launch, stories, menu options, parental gates, store, album and credits, saved state.
using System.IO;
using UnityEngine;
using Xunit;

public class MenuJobTests : GameTest
{
	/// <summary>
	/// Walks the launch timeline: at 0.6 s only the first splash shows and is nearly opaque, and
	/// each further second hands over to the next splash. The loading screen must then appear
	/// within 1.5 s of the third splash, and the Game scene must be loaded half a second after
	/// that.
	/// </summary>
	[Fact]
	public void SplashesFadeInOneAfterAnotherThenLoadingThenGame()
	{
		Game g = Start();
		g.Wait(0.6f);
		Assert.True(Game.Active("Splash1") && !Game.Active("Splash2"));
		Assert.True(Engine.Find("Splash1").GetComponent<UITexture>().color.a > 0.9f);
		g.Wait(1f);
		Assert.True(Game.Active("Splash2") && !Game.Active("Splash1"));
		g.Wait(1f);
		Assert.True(Game.Active("Splash3") && !Game.Active("LoadingScreen"));
		Assert.True(g.WaitUntil(() => Game.Active("LoadingScreen"), 1.5f));
		Assert.Equal("Loading", Engine.LoadedScene);
		Assert.True(g.WaitUntil(() => Engine.LoadedScene == "Game", 0.5f));
	}

	/// <summary>
	/// On a first launch the opening story shows page one with its localised text, reaches page two
	/// within 6 s and keeps the menu hidden. Once booted, the profile records the story as seen,
	/// while the end-story button stays hidden because the end has not been watched.
	/// </summary>
	[Fact]
	public void FirstLaunchPlaysTheStoryOnceAndKeyHPlaysTheEnd()
	{
		Game g = Start();
		Assert.True(g.WaitUntil(() => Game.Active("StoryInitScreen"), 5f));
		g.Wait(1f);
		Assert.Equal(Game.Loc("storyInit1"), Game.Label("StoryInitScreenText1"));
		Assert.True(Game.Alpha("StoryInitScreenPage1") > 0.9f && Game.Alpha("StoryInitScreenPage2") == 0f);
		Assert.True(g.WaitUntil(() => Game.Alpha("StoryInitScreenPage2") > 0.9f, 6f));
		Assert.False(Game.Active("MenuScreen"));
		g.Boot();
		Assert.Contains("<SeeStoryInit>true</SeeStoryInit>", g.SavedFile("Profile.xml"));
		Assert.False(Game.Active("StoryEndButton"));

		// After the relaunch the level clock must still be under 0.1 s, which the assertion reads
		// as the story not replaying. Key H then starts the end story, marks it seen in the
		// profile at once, and within 15 s hands back to the menu with the end-story button now
		// showing.
		g.Relaunch();
		Assert.True(Time.timeSinceLevelLoad < 0.1f, "the story played again");
		g.Do("key H");
		Assert.True(Game.Active("StoryEndScreen"));
		Assert.Contains("<SeeStoryEnd>true</SeeStoryEnd>", g.SavedFile("Profile.xml"));
		Assert.True(g.WaitUntil(() => !Game.Active("StoryEndScreen"), 15f));
		Assert.True(Game.Active("MenuScreen") && Game.Active("StoryEndButton"));
	}

	/// <summary>
	/// The thekla item is bought and the counter starts at 6. Flying into the collectible that
	/// appears after key Alpha1 raises the counter to 7 (Collectible8 maps to 7). The results' menu
	/// button must then lead into the end story first, and only after it to the menu.
	/// </summary>
	[Fact]
	public void TheLastCollectiblePlaysTheEndStoryOnTheWayToTheMenu()
	{
		Game g = Boot();
		Store.SetPurchasedItem(Game.Item<PermanentItem>("thekla"));
		Profile.CurrentCollectible = 6;
		g.StartRun();
		g.Do("key Alpha1");
		Assert.True(g.WaitUntil(() => Game.Active("Collectible8"), 5f));
		g.FlyInto<CollectibleComponent>();
		Assert.Equal(7, Profile.CurrentCollectible);
		g.Die();
		Assert.True(g.WaitUntil(() => Game.Active("MissionsScreen"), 4f));
		g.Do("click MissionsContinueButton");
		g.Do("click ResultSkipButton");
		g.Do("click ResultMenuButton");
		Assert.True(Game.Active("StoryEndScreen") && !Game.Active("MenuScreen"));
		Assert.True(g.WaitUntil(() => Game.Active("MenuScreen"), 15f));
		Assert.True(Game.Active("StoryEndButton") && !Game.Active("StoryEndScreen"));
	}

	/// <summary>
	/// Each menu toggle is checked against both its manager state and its on-screen sign. Sound and
	/// music switch off, the control mode flips to touch and is written to the profile, and with
	/// nothing bought the player and easy-mode toggles stay hidden.
	/// </summary>
	[Fact]
	public void MenuOptionsToggleSoundMusicControlsAndKeys()
	{
		Game g = Boot();
		g.Do("click BeeButton");
		Assert.True(GameWorld.MenuBee.IsPlaying("interact"));
		Assert.True(Game.Playing("Maya_commemoration_English"));
		g.Do("click SoundButton");
		Assert.False(SoundFXManager.IsOn());
		Assert.True(Game.Active("SoundButtonOff") && !Game.Active("SoundButtonOn"));
		g.Do("click MusicButton");
		Assert.False(SoundMusicManager.IsOn());
		Assert.False(Game.Playing("music_intro"));
		g.Do("click ControlModeButton");
		Assert.Equal(GameControlMode.TouchMode, GameManager.ControlMode);
		Assert.True(Engine.Find("TouchIcon").GetComponent<UISprite>().enabled);
		Assert.Contains("<ControlMode>TouchMode</ControlMode>", g.SavedFile("Profile.xml"));
		Assert.False(Game.Active("PlayerButton") || Game.Active("EasyModeButton"));
		// The options tab's closed position is kept so the Menu key can be shown to slide it more
		// than 100 units to the right within half a second.
		Vector3 closed = Engine.Find("OptionsTab").transform.localPosition;
		g.Do("key Menu");
		g.Wait(0.5f);
		Assert.True(Engine.Find("OptionsTab").transform.localPosition.x > closed.x + 100f);
		// On the menu, Escape asks the app to quit rather than opening another screen.
		g.Do("key Escape");
		Assert.True(Engine.QuitRequested);
	}

	/// <summary>
	/// Owning willy makes another BuyItem for it return Error, and after a relaunch both the player
	/// toggle and the easy-mode toggle show.
	/// </summary>
	[Fact]
	public void BoughtWillyAndEasyModeShowTheirToggles()
	{
		Game g = Boot();
		g.Own("willy");
		Assert.Equal(Store.Status.Error, Store.BuyItem(Game.Item<PermanentItem>("willy")));
		g.Own("easyMode");
		g.Relaunch();
		Assert.True(Game.Active("PlayerButton") && Game.Active("EasyModeButton"));
		g.Do("click PlayerButton");
		Assert.Equal(PlayerSelection.Player.Willy, PlayerSelection.PlayerSelected);
		g.Wait(1f);
		Assert.True(Game.Active("MenuBeeWilly") && !Game.Active("MenuBeeMaya"));
		g.Do("click EasyModeButton");
		Assert.True(Profile.EasyMode);
		g.StartRun();
		// Easy mode scales level speeds by 1.15, so the first level's 7 becomes 8.05, compared to
		// three decimals.
		Assert.Equal(7f * 1.15f, Game.Player.Motor.Speed, 3);
		g.Do("click PauseButton");
		// While paused, time stands still, so only this 151-unit jump changes the distance. One
		// engine step then lifts the level to Easy2, whose 7.5 becomes 8.625.
		Game.Player.transform.position += new Vector3(0f, 0f, 151f);
		Engine.Step(HostApp.Step);
		Assert.Equal(Level.Easy2, GameManager.LevelManager.level);
		Assert.Equal(7.5f * 1.15f, Game.Player.Motor.Speed, 3);
	}

	/// <summary>
	/// A 1.5 s hold opens the parental gate with its wait bar past 0.3, but releasing early closes
	/// the gate within 2 s without opening any link. A 2.2 s hold opens the link and closes the
	/// gate, and the same hold on more games sends a content request.
	/// </summary>
	[Fact]
	public void HoldingTheLinksOpensThemAndAnEarlyReleaseClosesThePopup()
	{
		Game g = Boot();
		g.Do("hold LinkButton 1.5");
		Assert.True(Game.Active("ParentalPopup"));
		Assert.True(Engine.Find("ParentalWaitBar").GetComponent<UIFilledSprite>().fillAmount > 0.3f);
		Assert.True(g.WaitUntil(() => !Game.Active("ParentalPopup"), 2f));
		Assert.DoesNotContain("OpenURL", g.Log);
		g.Do("hold LinkButton 2.2");
		Assert.Contains("OpenURL: https://example.com/parents", g.Log);
		Assert.False(Game.Active("ParentalPopup"));
		g.Do("hold MoreGamesButton 2.2");
		Assert.Contains("Playhaven: content request more_games", g.Log);
	}

	/// <summary>
	/// Play first runs the menu bee's sprint, and only within the next 2 s does the control-mode
	/// popup show, with time stopped. Ticking don't-ask before choosing touch saves
	/// CanShowControlSelection as false, so after the relaunch Play goes straight to the equip
	/// screen.
	/// </summary>
	[Fact]
	public void PlayAsksTheControlModeOnceThenEquipThenHud()
	{
		Game g = Boot();
		Wallet.AddCoins(100);
		g.Do("click PlayButton");
		Assert.True(GameWorld.MenuBee.IsPlaying("sprint"));
		Assert.False(Game.Active("ControlModePopup"));
		Assert.True(g.WaitUntil(() => Game.Active("ControlModePopup"), 2f));
		Assert.Equal(0f, Time.timeScale);
		g.Do("click DontAskButton");
		Assert.True(Engine.Find("DontAskCheck").GetComponent<UISprite>().enabled);
		g.Do("click TouchModeButton");
		Assert.Contains("<CanShowControlSelection>false</CanShowControlSelection>", g.SavedFile("Profile.xml"));
		// With 100 coins the first equip item, priced 20, is offered. 3.1 s later the equip screen
		// has given way to the HUD, and the touch area's collider is on.
		Assert.True(Game.Active("EquipScreen") && Game.Active("EquipItem1"));
		Assert.Equal("100", Game.Label("EquipCoinsLabel"));
		Assert.Equal("20", Game.Label("EquipItem1Price"));
		g.Wait(3.1f);
		Assert.True(Game.Active("Hud") && !Game.Active("EquipScreen"));
		Assert.True(Engine.Find("TouchArea").GetComponent<Collider>().enabled);

		g.Relaunch();
		g.Do("click PlayButton");
		g.Wait(2f);
		Assert.False(Game.Active("ControlModePopup"));
		Assert.True(Game.Active("EquipScreen"));
	}

	[Fact]
	public void StoreBuysByHoldingShowsTheGateOnATapAndSaves()
	{
		Game g = Boot();
		Wallet.AddCoins(100);
		g.Do("click StoreButton");
		Assert.True(Game.Active("StoreScreen"));
		Assert.Equal("100", Game.Label("StoreCoins"));
		// A 0.3 s hold only pops the store's parental gate (scale above 0.5) and buys nothing.
		g.Do("hold silverHiveItem 0.3");
		g.Wait(0.3f);
		Assert.True(Engine.Find("StoreParentalPopup").transform.localScale.x > 0.5f);
		Assert.Equal(0, Game.Item<ConsumableItem>("silverHive").Quantity);
		// A 2.3 s hold buys one silverHive for 20 coins, taking the wallet from 100 to 80. The
		// store label follows, and Inventory.xml stores quantity 1.
		g.Do("hold silverHiveItem 2.3");
		Assert.Equal(1, Game.Item<ConsumableItem>("silverHive").Quantity);
		Assert.Equal(80, Wallet.CurrentCoins);
		Assert.Equal("80", Game.Label("StoreCoins"));
		Assert.Contains("id=\"silverHive\" purchased=\"false\" equipped=\"false\" quantity=\"1\"", g.SavedFile("Inventory.xml"));

		// The hidden position is kept so that, after a swipe brings upgrades to zero and the
		// extras button brings extras to zero, upgrades can be shown back where they started.
		Vector3 upgradesHidden = Engine.Find("UpgradesTab").transform.localPosition;
		g.Do("swipe ButtonUpgrades left");
		g.Wait(0.4f);
		Assert.Equal(Vector3.zero, Engine.Find("UpgradesTab").transform.localPosition);
		g.Do("click ButtonExtras");
		g.Wait(0.4f);
		Assert.Equal(Vector3.zero, Engine.Find("ExtrasTab").transform.localPosition);
		Assert.Equal(upgradesHidden, Engine.Find("UpgradesTab").transform.localPosition);
		g.Do("click StoreBackButton");
		Assert.True(Game.Active("MenuScreen") && !Game.Active("StoreScreen"));
		// Reopening the store keeps the beanie's equip button hidden, since beanie is not owned in
		// this test.
		g.Do("click StoreButton");
		Assert.False(Game.Active("beanieEquip"));
	}

	[Fact]
	public void AlbumShowsFoundItemsWithTheirActionsAndCreditsRollTheText()
	{
		Game g = Start();
		// Five collectable ids are written as completed into Collectables.xml before Boot reads
		// the folder.
		File.WriteAllText(Path.Combine(g.Folder, "Collectables.xml"), "<CollectableManager.Data><collectables><Data id=\"gone1\"><Completed>true</Completed></Data>"
			+ "<Data id=\"fact2\"><Completed>true</Completed></Data><Data id=\"picture1\"><Completed>true</Completed></Data>"
			+ "<Data id=\"soundtrack1\"><Completed>true</Completed></Data><Data id=\"wallpaper1\"><Completed>true</Completed></Data></collectables></CollectableManager.Data>");
		g.Boot();
		g.Do("click AlbumButton");
		Assert.True(Game.Active("AlbumScreen"));
		Assert.Equal("Facts", Game.Label("AlbumTabTitle"));
		// The album opens on the Facts tab, where two fact cards still show as locked.
		Assert.Equal(2, Game.Count("FactLocked"));
		g.Do("click FactOpen");
		Assert.True(Game.Active("AlbumFactPopup"));
		Assert.Equal("Bees dance to tell the hive where the flowers are.", Game.Label("FactPopupText"));
		g.Do("click FactPopupClose");
		g.Do("click AlbumPicturesButton");
		Assert.Equal("Pictures", Game.Label("AlbumTabTitle"));
		// The picture and wallpaper buttons each open a URL whose text contains their own id.
		g.Do("click PictureOpen");
		Assert.Matches(@"OpenURL: \S*picture1", g.Log);
		g.Do("click AlbumWallpapersButton");
		g.Do("click WallpaperOpen");
		Assert.Matches(@"OpenURL: \S*wallpaper1", g.Log);
		g.Do("click AlbumPicturesButton");
		// Music is switched off and on again before the soundtrack button is pressed, which must
		// then leave music_intro playing.
		g.Do("click MusicButton");
		g.Do("click MusicButton");
		g.Do("click SoundtrackPlay");
		Assert.True(Game.Playing("music_intro"));
		g.Do("click AlbumBackButton");
		Assert.False(Game.Active("AlbumScreen"));

		g.Do("click CreditsButton");
		Assert.True(Game.Active("CreditsScreen"));
		// The credits come from data/Credits.txt beside the test binaries. Its first line, without
		// the #h prefix, must be the heading and its second line the first body line, and the roll
		// must move up within a second.
		string[] lines = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "data", "Credits.txt"));
		Assert.Equal(lines[0].Replace("#h ", ""), Game.Label("CreditsHeading(Clone)"));
		Assert.Equal(lines[1], Game.Label("CreditsLine(Clone)"));
		float y = Engine.Find("CreditsRoll").transform.localPosition.y;
		g.Wait(1f);
		Assert.True(Engine.Find("CreditsRoll").transform.localPosition.y > y);
	}

	[Fact]
	public void QuitAndStartAgainKeepsProfileMissionsCollectablesCoinsAndInventory()
	{
		// One session sets up owned and equipped beanie, 77 more coins, touch mode, a completed
		// mission and a completed collectable. Every one of these must read back the same after
		// Relaunch.
		Game g = Boot();
		g.Own("beanie");
		((EquippableItem)Inventory.GetItem("beanie")).Equip();
		Wallet.AddCoins(77);
		g.Do("click ControlModeButton");
		g.StartRun();
		g.Wait(1f);
		Mission walk = MissionManager.ActiveMissions[0];
		walk.OnCompleted();
		Collectable fact = CollectableManager.AllCollectables[0];
		fact.OnCompleted();
		g.Die();
		Assert.True(g.WaitUntil(() => Game.Active("MissionsScreen"), 6f));
		// Coins and best run are captured once the missions screen shows, then compared after
		// Relaunch.
		int coins = Wallet.CurrentCoins;
		int best = Profile.BestRun;

		g.Relaunch();
		Assert.Equal(coins, Wallet.CurrentCoins);
		Assert.Equal(best, Profile.BestRun);
		Assert.True(best > 0);
		Assert.Equal(GameControlMode.TouchMode, GameManager.ControlMode);
		Assert.True(Game.Item<EquippableItem>("beanie").Purchased && Game.Item<EquippableItem>("beanie").Equipped);
		// The completed mission stays completed and is no longer active, and exactly one race is
		// counted.
		Assert.True(MissionManager.AllMissions.Find(m => m.ID == walk.ID).Completed);
		Assert.DoesNotContain(MissionManager.ActiveMissions, m => m.ID == walk.ID);
		Assert.True(CollectableManager.AllCollectables.Find(c => c.ID == fact.ID).Completed);
		Assert.Equal(1, Profile.NumberOfRaces);
	}
}
