// Jobs played in a run: flight, honey, obstacles, worlds, portals, difficulty, collectibles, pause, death, missions, equip, share, sound, ads.
using UnityEngine;
using Xunit;

public class RunJobTests : GameTest
{
	static Vector3 Position
	{
		// Read fresh on each use, so values taken before and after a wait differ.
		get { return Game.Player.transform.position; }
	}

	// Active obstacle looks with these names.
	static int Looks(string names)
	{
		// Sums Game.Count over space-separated names, so one call covers a whole world's set of
		// looks.
		int n = 0;
		foreach (string name in names.Split(' '))
		{
			n += Game.Count(name);
		}
		return n;
	}

	[Fact]
	public void TheBeeFliesAtTheLevelSpeedSteersLeansAndTheTrackIsRecycled()
	{
		Game g = Boot();
		g.StartRun();
		// The first active block is kept so it can be shown recycled 3 s later, with a block
		// already placed more than 40 units ahead.
		GameObject first = Engine.SceneObjects().Find(go => go.GetComponent<Block>() != null && go.activeInHierarchy);
		Transform rig = Engine.Find("CameraRig").transform;
		float z = Position.z, camZ = rig.position.z;
		g.Wait(3f);
		// At the starting speed of 10, 3 s covers about 30 units (29 to 31), and the camera rig
		// moves the same.
		Assert.InRange(Position.z - z, 29f, 31f);
		Assert.InRange(rig.position.z - camZ, 29f, 31f);
		Assert.Equal(Game.Player.DistanceMonitor.Distance + "m", Game.Label("DistanceLabel"));
		Assert.False(first.activeInHierarchy);
		Assert.Contains(Engine.SceneObjects(), go => go.GetComponent<Block>() != null && go.activeInHierarchy && go.transform.position.z > Position.z + 40f);
		// A 0.3 s right touch moves the bee right and leans the mesh (negative z rotation). After
		// a left touch, x keeps falling over the next 0.3 s.
		g.Do("touch right 0.3");
		Assert.True(Position.x > 0.2f);
		Assert.True(Engine.Find("Mesh").transform.localPosition.x > 0f);
		Assert.True(Engine.Find("Mesh").transform.localRotation.z < 0f);
		g.Do("touch left 0.6");
		float x = Position.x;
		g.Wait(0.3f);
		Assert.True(Position.x < x);
	}

	/// <summary>
	/// The HUD honey label starts from the wallet's 5 coins. Centre-line honey counts toward
	/// honey30 in slot 1, and after death it is added to the label as coins.
	/// </summary>
	[Fact]
	public void HoneyPickedUpCountsOnTheHudOverTheCoins()
	{
		Game g = Boot();
		Wallet.AddCoins(5);
		g.StartRun();
		Assert.Equal("5", Game.Label("HoneyLabel"));
		g.Wait(2f);
		Assert.True(g.WaitUntil(() => Game.Playing("coin"), 1f));
		int honey = Game.Player.HoneyMonitor.CollectedHoney;
		Assert.True(honey >= 2, "no honey on the centre line");
		Assert.Equal(honey + " / 30", MissionManager.ActiveMissions[1].MissionCounter);
		g.Die();
		g.Wait(1.5f);
		Assert.Equal((5 + honey).ToString(), Game.Label("HoneyLabel"));
	}

	[Fact]
	public void AnObstacleEndsTheRunOrInEasyModeTakesAHeart()
	{
		Game g = Boot();
		g.StartRun();
		// Outside easy mode no hearts show, and one obstacle kills the bee.
		Assert.False(Game.Active("Heart1"));
		g.FlyInto<OnObstacleHit>();
		Assert.True(Game.Player.Health.Dead);

		g.Own("easyMode");
		g.Relaunch();
		g.Do("click EasyModeButton");
		g.StartRun();
		// In easy mode a hit takes a heart (3 to 2) and plays the collision sound, turning Heart3
		// from on to off while Heart2 stays on.
		Assert.True(Engine.Find("Heart3On").GetComponent<UISprite>().enabled);
		g.FlyInto<OnObstacleHit>();
		Assert.False(Game.Player.Health.Dead);
		Assert.Equal(2, Game.Player.Health.Lifes);
		Assert.True(Game.Playing("Maya_obstacle_collision"));
		Assert.False(Engine.Find("Heart3On").GetComponent<UISprite>().enabled);
		Assert.True(Engine.Find("Heart3Off").GetComponent<UISprite>().enabled && Engine.Find("Heart2On").GetComponent<UISprite>().enabled);
		// An invincible bee loses nothing to an obstacle.
		Game.Player.Health.Invincible = true;
		g.FlyInto<OnObstacleHit>();
		Assert.Equal(2, Game.Player.Health.Lifes);
	}

	[Fact]
	public void AWorldPortalLeadsToTheNextWorld()
	{
		Game g = Boot();
		g.StartRun();
		WorldsManager worlds = GameManager.WorldsManager;
		Assert.Equal(WorldsManager.Worlds.Forest, worlds.CurrentWorld);
		// A world portal appears after at least 220 units.
		Assert.True(g.WaitUntil(() => Game.Count("WorldPortal(Clone)") > 0, 40f), "no world portal");
		Assert.True(Game.Player.DistanceMonitor.Distance >= 300 - 80);
		// Flying into it makes the bee invincible within 2 s and switches to Pond. Pond brings its
		// own effects, ground and obstacle looks, with none of the forest's left, and
		// invincibility ends within 3.2 s.
		g.FlyInto<OnWorldPortalHit>();
		Assert.True(g.WaitUntil(() => Game.Player.Health.Invincible, 2f));
		Assert.Equal(WorldsManager.Worlds.Pond, worlds.CurrentWorld);
		Assert.True(Game.Active("PondDragonflies") && !Game.Active("ForestPollen"));
		Assert.True(Game.Count("GroundPond(Clone)") > 0);
		Assert.Equal(0, Looks("Tree Stump Rock Bush Mushroom Log Fence Thistle Acorn"));
		Assert.True(Looks("Reed Cattail Stone WaterLily Frog Driftwood Jetty Heron Turtle") > 0);
		g.Wait(3.2f);
		Assert.False(Game.Player.Health.Invincible);
	}

	[Fact]
	public void AHivePortalDashesAheadAndAddsItsDistance()
	{
		Game g = Boot();
		g.StartRun();
		Assert.True(g.WaitUntil(() => Game.Count("HivePortal(Clone)") > 0, 30f), "no hive portal");
		// The dash must cover at least 100 units before flight resumes. Using an owned goldenHive
		// starts the same dash.
		g.FlyInto<OnDistancePortalHit>();
		Assert.True(Game.Player.Ai.portalBehaviour.enabled);
		int start = Game.Player.DistanceMonitor.Distance;
		Assert.True(g.WaitUntil(() => !Game.Player.Ai.portalBehaviour.enabled, 4f));
		Assert.True(Game.Player.DistanceMonitor.Distance - start >= 100);
		Assert.True(Game.Player.Ai.flyBehaviour.enabled);
		g.Own("goldenHive");
		Game.Item<ConsumableItem>("goldenHive").Use();
		Assert.True(Game.Player.Ai.portalBehaviour.enabled);
	}

	[Fact]
	public void PastTheFinalDistanceTheLevelSpeedAndBlocksRise()
	{
		Game g = Boot();
		g.StartRun();
		// A normal run starts at 10. Past 150 units the level becomes Easy2 at 11, and within 3 s
		// medium blocks are spawned.
		Assert.Equal(10f, Game.Player.Motor.Speed);
		Assert.True(g.WaitUntil(() => GameManager.LevelManager.level == Level.Easy2, 25f));
		Assert.True(Game.Player.DistanceMonitor.Distance > 150);
		Assert.Equal(11f, Game.Player.Motor.Speed);
		g.Wait(3f);
		Assert.True(Game.Count("BlockMediumA(Clone)") > 0);
	}

	[Fact]
	public void ACollectibleFoundShowsOnTheHudIsSavedAndShowsInTheMenu()
	{
		Game g = Boot();
		g.StartRun();
		g.Do("key Alpha1");
		Assert.True(g.WaitUntil(() => Game.Active("Collectible1"), 5f));
		// Found while a mission pop-up is out, the collectible pop-up waits for it.
		Transform found = Engine.Find("Collectible1").transform;
		// The bee is lined up with the collectible, and a mission is completed just before
		// reaching it.
		Game.Player.transform.position = new Vector3(found.position.x, Position.y, Position.z);
		g.WaitUntil(() => found.position.z - Position.z < 8f);
		MissionManager.ActiveMissions[0].OnCompleted();
		g.FlyInto<CollectibleComponent>();
		g.Wait(0.2f);
		// The counter is zero-based: Collectible1 stores 0, as Collectible8 stored 7.
		Assert.Equal(0, Profile.CurrentCollectible);
		Assert.Equal(Game.Loc("collectible1"), Game.Label("CollectiblePopupLabel"));
		// The collectible popup stays parked at y 400 until the mission popup has reached -400. It
		// then rises to 150 and returns to 400.
		Assert.Equal(400f, Engine.Find("CollectiblePopup").transform.localPosition.y);
		Assert.True(g.WaitUntil(() => Engine.Find("MissionPopup").transform.localPosition.y == -400f, 4f));
		Assert.True(g.WaitUntil(() => Engine.Find("CollectiblePopup").transform.localPosition.y == 150f, 1f));
		Assert.True(g.WaitUntil(() => Engine.Find("CollectiblePopup").transform.localPosition.y == 400f, 3f));
		Assert.True(Game.Active("HudCollectibleIcon1"));
		g.Die();
		Assert.True(g.WaitUntil(() => Game.Active("MissionsScreen"), 6f));
		Assert.Contains("<CurrentCollectible>0</CurrentCollectible>", g.SavedFile("Profile.xml"));
		g.Do("click MissionsContinueButton");
		g.Do("click MissionsContinueButton");
		g.Do("click ResultSkipButton");
		// The find also shows on the results, as the first menu flower and in the zoom view. A
		// missions screen opened from the menu has back, not continue.
		Assert.True(Game.Active("ResultCollectibleIcon1"));
		g.Do("click ResultMenuButton");
		Assert.True(Game.Active("MenuScreen") && Game.Active("MenuFlower1") && !Game.Active("MenuFlower2"));
		g.Do("click ZoomButton");
		Assert.True(Game.Active("ZoomScreen"));
		Assert.True(GameWorld.MainCamera.GetComponent<Animation>().IsPlaying("zoomCollectables"));
		g.Do("click ZoomBackButton");
		Assert.True(Game.Active("MenuScreen") && !Game.Active("ZoomScreen"));
		g.Do("click MissionsButton");
		Assert.True(Game.Active("MissionsBackButton") && !Game.Active("MissionsContinueButton"));
	}

	[Fact]
	public void PauseByButtonOrBackgroundAndHelpPausesInTiltMode()
	{
		Game g = Boot();
		g.StartRun(false);
		// A pause by button stops time and hides the HUD. Its sound, music and control toggles act
		// like the menu's, with control going to touch and back.
		g.Do("click PauseButton");
		Assert.True(Game.Active("PauseScreen") && !Game.Active("Hud"));
		Assert.Equal(0f, Time.timeScale);
		g.Do("click PauseSoundButton");
		Assert.False(SoundFXManager.IsOn());
		g.Do("click PauseMusicButton");
		Assert.False(SoundMusicManager.IsOn());
		g.Do("click PauseControlButton");
		Assert.True(Engine.Find("PauseTouchIcon").GetComponent<UISprite>().enabled);
		Assert.Equal(GameControlMode.TouchMode, Profile.ControlMode);
		g.Do("click PauseControlButton");
		g.Do("click ResumeButton");
		Assert.True(Game.Active("Hud"));
		Assert.Equal(1f, Time.timeScale);
		// Coming back from the background leaves the game on the pause screen, hence the resume
		// click. Help then stops time until it is closed.
		g.Do("pause");
		Assert.True(Game.Active("PauseScreen"));
		g.Do("resume");
		g.Do("click ResumeButton");
		g.Do("click HelpButton");
		Assert.True(Game.Active("HelpScreen"));
		Assert.Equal(0f, Time.timeScale);
		g.Do("click HelpCloseButton");
		Assert.True(Game.Active("Hud") && !Game.Active("HelpScreen"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void DeathOffersAnExtraChanceThenMissionsThenResultsWithTheBestRunSaved()
	{
		Game g = Boot();
		Wallet.AddCoins(30);
		g.StartRun();
		g.Wait(1f);
		// The first death, with 30 coins, offers an extra chance instead of equip items, and
		// taking it revives the bee in flight.
		g.Die();
		Assert.True(g.WaitUntil(() => Game.Active("EquipScreen"), 2.5f));
		Assert.True(Game.Active("ExtraChanceButton") && !Game.Active("EquipItem1"));
		g.Do("click ExtraChanceButton");
		Wallet.AddCoins(30);
		Assert.False(Game.Player.Health.Dead);
		Assert.True(Game.Active("Hud") && Game.Player.Ai.flyBehaviour.enabled);
		g.Wait(1f);
		// After the second death no extra chance is offered, even with 30 coins added, and the
		// missions screen follows.
		g.Die();
		Assert.False(g.WaitUntil(() => Game.Active("ExtraChanceButton"), 2.5f));
		Assert.True(g.WaitUntil(() => Game.Active("MissionsScreen"), 3f));
		Assert.True(Game.Active("MissionsContinueButton") && !Game.Active("MissionsBackButton"));
		int distance = Game.Player.DistanceMonitor.Distance;
		// The run's honey is added to the wallet by the results, so expected coins are wallet plus
		// honey, read before continuing.
		int coins = Wallet.CurrentCoins + Game.Player.HoneyMonitor.CollectedHoney;
		g.Do("click MissionsContinueButton");
		Assert.True(Game.Active("ResultScreen"));
		g.Wait(4f);
		// As the only run, its distance is also the best, and it is saved and reported to the
		// leaderboard.
		Assert.Equal(distance + " m", Game.Label("ResultDistanceLabel"));
		Assert.Equal(distance + " m", Game.Label("ResultBestLabel"));
		Assert.Equal(coins.ToString(), Game.Label("ResultCoinsLabel"));
		Assert.Equal(coins, Wallet.CurrentCoins);
		Assert.Contains("<BestRun>" + distance + "</BestRun>", g.SavedFile("Profile.xml"));
		Assert.Contains("Leaderboard leaderboard_leaderboard_maya: reported " + distance, g.Log);
		Assert.True(Game.Active("ResultRestartButton") && !Game.Active("ResultSkipButton"));
		// Restart asks the control mode again because don't-ask was never ticked, and the new run
		// starts at 0 or 1.
		g.Do("click ResultRestartButton");
		Assert.True(g.WaitUntil(() => Game.Active("ControlModePopup"), 1f));
		g.Do("click TiltModeButton");
		g.SkipToFlight();
		Assert.InRange(Game.Player.DistanceMonitor.Distance, 0, 1);
	}

	[Fact]
	public void AMissionCompletedShowsOnTheHudIsReplacedAndSaved()
	{
		Game g = Boot();
		g.StartRun();
		// walk200 in slot 0 counts distance as "n / 200".
		Mission walk = MissionManager.ActiveMissions[0];
		Assert.Equal("walk200", walk.ID);
		g.Wait(2f);
		Assert.Equal(Game.Player.DistanceMonitor.Distance + " / 200", walk.MissionCounter);
		// A mission completed while the last pop-up slides away shows next.
		MissionManager.ActiveMissions[1].OnCompleted();
		g.Wait(2.1f);
		Mission combs = MissionManager.ActiveMissions[2];
		combs.OnCompleted();
		Assert.True(g.WaitUntil(() => Game.Label("MissionPopupDescription") == combs.Description, 5f));
		g.Wait(0.5f);
		// Above -300 the popup is on screen with this mission, not sliding out.
		Assert.True(Engine.Find("MissionPopup").transform.localPosition.y > -300f);
		Assert.True(g.WaitUntil(() => walk.Completed, 30f));
		Assert.True(g.WaitUntil(() => Game.Label("MissionPopupDescription") == walk.Description, 5f));
		g.Wait(0.5f);
		Assert.True(Engine.Find("MissionPopup").transform.localPosition.y > -300f);
		// Hits count again once the bee is past the portals' invincibility and dash.
		Assert.True(g.WaitUntil(() => !Game.Player.Health.Invincible && !Game.Player.Ai.portalBehaviour.enabled, 6f));
		g.Die();
		Assert.True(g.WaitUntil(() => Game.Active("MissionsScreen"), 3f));
		// On the missions screen walk200's done mark is fully shown and the mission is saved as
		// completed. marathon1000 already holds slot 0, and three unfinished missions are active.
		Assert.Equal(walk.Description, Game.Label("MissionDescription"));
		Assert.Equal(1f, Game.Alpha("MissionDone"));
		Assert.Matches("id=\"walk200\">\\s*<Completed>true", g.SavedFile("Missions.xml"));
		Assert.Equal("marathon1000", MissionManager.ActiveMissions[0].ID);
		Assert.Equal(3, MissionManager.ActiveMissions.FindAll(m => !m.Completed).Count);
		// Back during the animation skips it; the next back leaves.
		g.Do("key Escape");
		g.Wait(3f);
		// The marathon description is the localised text with #value replaced by 1000.
		Assert.Equal(Game.Loc("missionGardenMarathon").Replace("#value", "1000"), Game.Label("MissionDescription"));
		g.Do("key Escape");
		Assert.True(Game.Active("ResultScreen"));
	}

	[Fact]
	public void AnEquipButtonBuysAndUsesItsConsumableAndHidesWhenUnaffordable()
	{
		Game g = Boot();
		// With 20 coins only the first equip item shows. Clicking it spends all 20 on a silverHive
		// and uses it at once, leaving quantity 0 and used 1, starting the dash and opening the
		// HUD.
		Wallet.AddCoins(20);
		g.Do("click PlayButton");
		Assert.True(g.WaitUntil(() => Game.Active("ControlModePopup"), 2f));
		g.Do("click TouchModeButton");
		Assert.True(Game.Active("EquipItem1") && !Game.Active("EquipItem2"));
		g.Do("click EquipItem1");
		Assert.Equal(0, Wallet.CurrentCoins);
		Assert.Equal(0, Game.Item<ConsumableItem>("silverHive").Quantity);
		Assert.Equal(1, Game.Item<ConsumableItem>("silverHive").Used);
		Assert.True(Game.Player.Ai.portalBehaviour.enabled);
		Assert.True(Game.Active("Hud") && !Game.Active("EquipScreen"));
	}

	[Fact]
	public void HoldingShareAndRankOnTheResultsReachesTheServices()
	{
		Game g = Boot();
		g.StartRun();
		g.Wait(1f);
		g.Die();
		Assert.True(g.WaitUntil(() => Game.Active("MissionsScreen"), 6f));
		Wallet.AddCoins(60);
		g.Do("click MissionsContinueButton");
		g.Do("click ResultSkipButton");
		Assert.True(Game.Active("ShopTipText"));
		// Share and rank need a 2.2 s hold, and each must reach its service, rank with the
		// profile's best run.
		g.Do("hold FacebookButton 2.2");
		Assert.Contains("Social: share FacebookOnResults", g.Log);
		g.Do("hold TwitterButton 2.2");
		Assert.Contains("Social: share TwitterOnResults", g.Log);
		g.Do("hold RankButton 2.2");
		Assert.Contains("Leaderboard leaderboard_leaderboard_maya: best " + Profile.BestRun, g.Log);
	}

	[Fact]
	public void MusicAndEffectsFollowTheGameAndTheirSwitches()
	{
		Game g = Boot();
		// Menu music opens with the intro and is on the loop by 6.5 s.
		Assert.True(Game.Playing("music_intro"));
		g.Wait(6.5f);
		Assert.True(Game.Playing("music_loop"));
		g.StartRun();
		Assert.True(g.WaitUntil(() => Game.Playing("coin"), 2f));
		g.Do("click PauseButton");
		// With effects and music turned off in pause, 2 s of flight collects more than 2 honey
		// while neither the coin sound nor the loop plays.
		g.Do("click PauseSoundButton");
		g.Do("click PauseMusicButton");
		g.Do("click ResumeButton");
		g.Wait(2f);
		Assert.False(Game.Playing("coin") || Game.Playing("music_loop"));
		Assert.True(Game.Player.HoneyMonitor.CollectedHoney > 2);
	}

	[Fact]
	public void AdPlacementsAndAnalyticsEventsReachTheirServices()
	{
		Game g = Boot();
		// Boot alone sends the launch, level-load and menu ad requests, each ending a log line,
		// and the store adds a shop request.
		foreach (string placement in new[] { "game_launch", "level_load", "menu" })
		{
			Assert.Contains("Playhaven: content request " + placement + "\n", g.Log);
		}
		g.Do("click StoreButton");
		Assert.Contains("Playhaven: content request shop", g.Log);
		g.Do("click StoreBackButton");
		g.StartRun();
		g.Do("pause");
		g.Do("resume");
		// After one background pause and resume, the log holds exactly two app-open entries.
		Assert.Equal(2, g.Log.Split("Playhaven: app open").Length - 1);
		// Restart and quit each log their analytics event, and quit returns to the menu.
		g.Do("click PauseRestartButton");
		Assert.Contains("Analytics: event Restart Game", g.Log);
		g.SkipToFlight();
		Assert.True(Game.Player.DistanceMonitor.Distance < 2);
		g.Do("click PauseButton");
		g.Do("click QuitButton");
		Assert.Contains("Analytics: event Quit Game", g.Log);
		Assert.True(Game.Active("MenuScreen"));
		// The third race started: odd.
		g.StartRun();
		g.Die();
		Assert.True(g.WaitUntil(() => Game.Active("MissionsScreen"), 3f));
		// The run-end request names the race count's parity with a digit suffix: the third race is
		// odd, the fourth even.
		Assert.Matches("content request end_run_odd_\\d", g.Log);
		Assert.DoesNotMatch("content request end_run_even", g.Log);
		g.Do("click MissionsContinueButton");
		g.Do("click ResultSkipButton");
		g.Do("click ResultRestartButton");
		g.Do("click TiltModeButton");
		g.SkipToFlight();
		g.Die();
		Assert.True(g.WaitUntil(() => Game.Active("MissionsScreen"), 3f));
		Assert.Matches("content request end_run_even_\\d", g.Log);
		g.Do("click MissionsContinueButton");
		g.Do("click ResultSkipButton");
		g.Do("click ResultMenuButton");
		// Key H on the menu plays the end story, which sends its own content request.
		g.Do("key H");
		Assert.Contains("Playhaven: content request end_game", g.Log);
	}
}
