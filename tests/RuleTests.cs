// Rules the jobs rest on: screen history, mission slots and saves, store statuses, the object pool, saved files, honey and health, levels and worlds.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
	// Records the enable and disable calls of a pooled object.
	public class Probe : MonoBehaviour
	{
		/// <summary>
		/// Calls are appended in order, so a pooled instance's full enable and disable history can
		/// be compared.
		/// </summary>
		public List<string> calls = new List<string>();

		void OnEnable()
		{
			calls.Add("enable");
		}

		void OnDisable()
		{
			calls.Add("disable");
		}
	}

	/// <summary>
	/// Ids of the active missions in slot order, for comparing with expected arrays.
	/// </summary>
	static List<string> ActiveMissionIds()
	{
		return MissionManager.ActiveMissions.ConvertAll(m => m.ID);
	}

	/// <summary>
	/// Reads a mission's progress from the first word of its counter text, for example 600 from
	/// "600 / 1000". It throws if the id is unknown or the text does not start with a number.
	/// </summary>
	static int Counter(string id)
	{
		Mission m = MissionManager.AllMissions.Find(x => x.ID == id);
		return int.Parse(m.MissionCounter.Split(' ')[0]);
	}

	// Moves the bee forward so the run's distance becomes metres (time stands still while paused).
	static void SetDistance(int metres)
	{
		Transform t = Game.Player.transform;
		// Only the difference from the current distance is added, so calling 151 after 150 moves
		// the bee one unit. The following step lets the distance monitor and the level logic see
		// the new position.
		t.position += new Vector3(0f, 0f, metres - Game.Player.DistanceMonitor.Distance);
		Engine.Step(HostApp.Step);
		Assert.Equal(metres, Game.Player.DistanceMonitor.Distance);
	}

	/// <summary>
	/// Shared path from a death to the results: waits up to 4 s for the missions screen, then
	/// presses continue and the result skip button.
	/// </summary>
	void ToResults(Game g)
	{
		g.Die();
		Assert.True(g.WaitUntil(() => Game.Active("MissionsScreen"), 4f));
		g.Do("click MissionsContinueButton");
		g.Do("click ResultSkipButton");
	}

	/// <summary>
	/// Each row opens a screen from a starting point and closes it with a click or Escape. The
	/// starting screen must come back, no quit may be requested, and the game stays paused only
	/// when the starting screen is the pause screen.
	/// </summary>
	[Theory]
	[InlineData("menu", "click StoreButton", "StoreScreen", "key Escape", "MenuScreen")]
	[InlineData("menu", "click MissionsButton", "MissionsScreen", "click MissionsBackButton", "MenuScreen")]
	[InlineData("pause", "click PauseMissionsButton", "MissionsScreen", "key Escape", "PauseScreen")]
	[InlineData("results", "click ResultUpgradesButton", "StoreScreen", "click StoreBackButton", "ResultScreen")]
	public void UIManager_AScreenOpenedOverAnotherReturnsToItOnClose(string from, string open, string opened, string close, string back)
	{
		Game g = Boot();
		if (from != "menu")
		{
			g.StartRun(false);
		}
		if (from == "pause")
		{
			g.Do("click PauseButton");
		}
		if (from == "results")
		{
			ToResults(g);
		}
		Assert.True(Game.Active(back));
		g.Do(open);
		Assert.True(Game.Active(opened) && !Game.Active(back));
		g.Do(close);
		Assert.True(Game.Active(back) && !Game.Active(opened));
		Assert.False(Engine.QuitRequested || GameCycle.paused != (back == "PauseScreen"));
	}

	[Fact]
	public void Missions_SurvivorsKeepTheirSlotsGapsFillInListOrderAndProgressIsSaved()
	{
		Game g = Start();
		// Before Boot, gone1 and walk200 are saved as completed and marathon1000 as 600 into its
		// counter.
		File.WriteAllText(Path.Combine(g.Folder, "Missions.xml"), "<MissionManager.Data><missions><MissionData id=\"gone1\"><Completed>true</Completed></MissionData>"
			+ "<MissionData id=\"walk200\"><Completed>true</Completed></MissionData><MissionData id=\"marathon1000\"><Completed>false</Completed>"
			+ "<KeyValueList><KeyValueData><Key>Value</Key><Value>600</Value></KeyValueData></KeyValueList></MissionData></missions></MissionManager.Data>");
		g.Boot();
		// With walk200 done, the slots fill with honey30, honeycombs2 and marathon1000, and the
		// marathon resumes at 600 both in memory and on the missions screen.
		Assert.Equal(new[] { "honey30", "honeycombs2", "marathon1000" }, ActiveMissionIds());
		Assert.Equal(600, Counter("marathon1000"));
		g.Do("click MissionsButton");
		Assert.Contains(Engine.SceneObjects(), go => go.activeInHierarchy && go.name == "MissionCounter" && go.GetComponent<UILabel>().text == "600 / 1000");
		g.Do("click MissionsBackButton");
		g.StartRun();
		g.Wait(1f);
		// Completing slot 0 (honey30) puts noHoney100 into that same slot while the others keep
		// theirs, and the marathon counter has grown during the run.
		MissionManager.ActiveMissions[0].OnCompleted();
		g.Die();
		Assert.True(g.WaitUntil(() => Game.Active("MissionsScreen"), 4f));
		Assert.Equal(new[] { "noHoney100", "honeycombs2", "marathon1000" }, ActiveMissionIds());
		int marathon = Counter("marathon1000");
		Assert.True(marathon > 600);

		g.Relaunch();
		// After the relaunch the slots come back as honeycombs2, marathon1000, noHoney100, not in
		// their in-run order. Marathon progress and honey30's completion are kept.
		Assert.Equal(new[] { "honeycombs2", "marathon1000", "noHoney100" }, ActiveMissionIds());
		Assert.Equal(marathon, Counter("marathon1000"));
		Assert.True(MissionManager.AllMissions.Find(m => m.ID == "honey30").Completed);
	}

	[Fact]
	public void Missions_EachActiveTypeCountsItsOwnEvents()
	{
		Game g = Start();
		// With the first three missions saved as done, the active set becomes marathon1000,
		// noHoney100 and portals2, and each counter must move only with its own event.
		File.WriteAllText(Path.Combine(g.Folder, "Missions.xml"), "<MissionManager.Data><missions><MissionData id=\"walk200\"><Completed>true</Completed></MissionData>"
			+ "<MissionData id=\"honey30\"><Completed>true</Completed></MissionData><MissionData id=\"honeycombs2\"><Completed>true</Completed></MissionData></missions></MissionManager.Data>");
		g.Boot();
		Assert.Equal(new[] { "marathon1000", "noHoney100", "portals2" }, ActiveMissionIds());
		g.StartRun();
		Assert.True(g.WaitUntil(() => Game.Count("HivePortal(Clone)") > 0, 30f), "no hive portal");
		g.FlyInto<OnDistancePortalHit>();
		// The portal is counted once its dash has ended, giving portals2 a count of 1.
		Assert.True(g.WaitUntil(() => !Game.Player.Ai.portalBehaviour.enabled, 4f));
		Assert.Equal(1, Counter("portals2"));
		int streak = Counter("noHoney100"), distance = Game.Player.DistanceMonitor.Distance;
		Assert.InRange(streak, 0, 7);
		// The bee is shifted 1.1 units off the centre line. The next 1.2 s must add exactly as
		// much to the no-honey streak as to the distance, and the marathon counter must equal the
		// run's distance.
		Game.Player.transform.position += new Vector3(1.1f, 0f, 0f);
		g.Wait(1.2f);
		Assert.Equal(Game.Player.DistanceMonitor.Distance - distance, Counter("noHoney100") - streak);
		Assert.Equal(Game.Player.DistanceMonitor.Distance, Counter("marathon1000"));
	}

	/// <summary>
	/// Each row brings its own failure: 10 coins against the golden hive, and failed billing
	/// answers for a coin pack and for restore. The popup shows the localised key with any #value
	/// replaced by 30.
	/// </summary>
	[Theory]
	[InlineData(10, "hold goldenHiveItem 2.3", "storeNotEnoughCoins", null)]
	[InlineData(0, "hold coinsSmallItem 2.3", "storePurchaseFailed", "Billing: purchase coins_small -> failed")]
	[InlineData(0, "click StoreRestoreButton", "storeRestoreFailed", "Billing: restore -> failed")]
	public void Store_AnUnfinishedPurchaseSaysWhyAndChangesNothing(int coins, string command, string popupKey, string logged)
	{
		Game g = Boot();
		Wallet.AddCoins(coins);
		g.Do("click StoreButton");
		string inventory = g.SavedFile("Inventory.xml");
		g.Do(command);
		g.Wait(0.1f);
		Assert.True(Game.Active("MessagePopup"));
		Assert.Equal(Game.Loc(popupKey).Replace("#value", "30"), Game.Label("MessagePopupText"));
		// A coin purchase never reaches billing.
		if (logged == null)
		{
			Assert.DoesNotContain("Billing:", g.Log);
		}
		else
		{
			Assert.Contains(logged, g.Log);
		}
		// Coins and the saved inventory must be unchanged, input must not stay blocked, and OK
		// closes the popup.
		Assert.Equal(coins, Wallet.CurrentCoins);
		Assert.Equal(inventory, g.SavedFile("Inventory.xml"));
		Assert.False(GameManager.BlockedInput);
		g.Do("click PopupOkButton");
		Assert.False(Game.Active("MessagePopup"));
	}

	[Fact]
	public void Store_AnUpgradeIsBoughtLevelByLevelUpToItsMaxLevel()
	{
		Game g = Boot();
		Wallet.AddCoins(1000);
		g.Do("click StoreButton");
		g.Do("click ButtonUpgrades");
		g.Do("click honeycombItem");
		// Clicking the item opens only its own board, not the honey meter's.
		Assert.True(Game.Active("honeycombBoard") && !Game.Active("honeyMeterBoard"));
		// Levels 1 to 3 cost 100, 250 and 500, so 1000 coins minus 850 leaves 150.
		int[] prices = { 100, 250, 500 };
		for (int level = 0; level < 3; level++)
		{
			Assert.Equal(prices[level].ToString(), Game.Label("honeycombPrice"));
			g.Do("hold honeycombBuy 2.3");
			Assert.Equal(level + 1, Game.Item<UpgradableItem>("honeycomb").Level);
		}
		Assert.Equal(150, Wallet.CurrentCoins);
		// At level 3 the price gives way to a max-level mark. A fourth hold only shows the
		// max-level message and charges nothing.
		Assert.True(Game.Active("honeycombBought3") && Game.Active("honeycombMaxLevel") && !Game.Active("honeycombPrice"));
		Assert.Contains("id=\"honeycomb\" purchased=\"false\" equipped=\"false\" quantity=\"0\" level=\"3\"", g.SavedFile("Inventory.xml"));
		g.Do("hold honeycombBuy 2.3");
		Assert.Equal(Game.Loc("storeUpgradeAtMaxLevel"), Game.Label("MessagePopupText"));
		Assert.Equal(150, Wallet.CurrentCoins);
	}

	[Fact]
	public void Store_APaidPackDeliversEveryItemInItAndOneEquippableIsInUse()
	{
		Game g = Boot();
		Wallet.AddCoins(130);
		g.Do("click StoreButton");
		// The paid answer is reset in finally, so a failing hold cannot leave it set for later
		// tests.
		BillingService.AnswerPaid = true;
		try
		{
			g.Do("hold fourPackItem 2.3");
			g.Wait(0.1f);
		}
		finally
		{
			BillingService.AnswerPaid = false;
		}
		Assert.Contains("Billing: purchase four_pack -> paid", g.Log);
		Assert.Equal(Game.Loc("storePurchaseCompleted"), Game.Label("MessagePopupText"));
		// The pack itself and each of the four items in it must be marked purchased both in memory
		// and in Inventory.xml.
		foreach (string id in new[] { "fourPack", "thekla", "doubleHoney", "easyMode", "willy" })
		{
			Assert.True(Game.Item<PermanentItem>(id).Purchased, id);
			Assert.Contains("id=\"" + id + "\" purchased=\"true\"", g.SavedFile("Inventory.xml"));
		}
		Assert.True(Game.Active("willyOwned"));
		// The 130 coins buy beanie and sunglasses exactly, leaving 0.
		g.Do("hold beanieItem 2.3");
		g.Do("hold sunglassesItem 2.3");
		Assert.Equal(0, Wallet.CurrentCoins);
		// Equipping sunglasses after beanie leaves only sunglasses equipped, labelled in use,
		// while beanie reverts to equip.
		g.Do("click beanieEquip");
		g.Do("click sunglassesEquip");
		Assert.True(Game.Item<EquippableItem>("sunglasses").Equipped && !Game.Item<EquippableItem>("beanie").Equipped);
		Assert.Equal("in use", Game.Label("sunglassesEquipLabel"));
		Assert.Equal("equip", Game.Label("beanieEquipLabel"));
	}

	[Fact]
	public void Spawner_PoolsInstancesFromTheirFirstEnableUntilClean()
	{
		Game g = Start(true);
		GameObject prefab = Engine.NewPrefab("Pooled");
		prefab.AddComponent<Probe>();
		// A new prefab's first instance is enabled when created, disabled into the pool and
		// enabled again when handed out, at the given position.
		GameObject a = Spawner.Spawn(prefab, new Vector3(1f, 2f, 3f), Quaternion.identity, false);
		Assert.Equal(new[] { "enable", "disable", "enable" }, a.GetComponent<Probe>().calls);
		Assert.True(a.activeInHierarchy);
		Assert.Equal(new Vector3(1f, 2f, 3f), a.transform.position);

		GameObject holder = new GameObject("Holder");
		a.transform.parent = holder.transform;
		// Destroy on a pooled object keeps it, deactivated and unparented. A repeated Destroy and
		// a null are both accepted.
		Spawner.Destroy(a);
		Spawner.Destroy(a);
		Spawner.Destroy(null);
		Assert.True(a != null && !a.activeSelf && a.transform.parent == null);
		// The returned instance is handed out again, and a second request while it is out gets a
		// new one.
		Assert.Same(a, Spawner.Spawn(prefab, Vector3.zero, Quaternion.identity, false));
		GameObject b = Spawner.Spawn(prefab, Vector3.zero, Quaternion.identity, false);
		Assert.NotSame(a, b);

		GameObject stranger = new GameObject("Stranger");
		// An object the pool never made is really destroyed, and the engine step lets that
		// destruction complete before the null check.
		Spawner.Destroy(stranger);
		Engine.Step(HostApp.Step);
		Assert.True(stranger == null);

		b.transform.parent = holder.transform;
		// Clean destroys idle pooled instances such as a, and keeps b, which is in use, parented
		// and active.
		Spawner.Clean();
		Assert.True(a == null);
		Assert.True(b != null && b.activeSelf);
	}

	[Fact]
	public void PersistentData_AMissingOrBrokenFileReadsAsNothingAndTheGameStartsFresh()
	{
		Game g = Start();
		// Inventory.xml was never written, so reading it gives null.
		Assert.Null(new Inventory.Data().ReadXML());
		foreach (string file in new[] { "Profile.xml", "Missions.xml", "Collectables.xml", "Wallet.xml" })
		{
			// The other four files are cut off mid-tag. Reading Wallet.xml logs a "Cannot read"
			// line and returns null, and the launch is still treated as a first one.
			File.WriteAllText(Path.Combine(g.Folder, file), "<Broken><coins>12</co");
		}
		Assert.Null(new Wallet.Data().ReadXML());
		Assert.Contains("[PersistentData] Cannot read Wallet.xml", g.Log);
		Assert.True(g.WaitUntil(() => Game.Active("StoryInitScreen"), 5f), "the story of a first launch did not play");
		g.Boot();
		// The game starts fresh with 0 coins and the first three missions. The next AddCoins
		// rewrites Wallet.xml, so it reads back as 5.
		Assert.Equal(0, Wallet.CurrentCoins);
		Assert.Equal(new[] { "walk200", "honey30", "honeycombs2" }, ActiveMissionIds());
		Wallet.AddCoins(5);
		Assert.Equal(5, ((Wallet.Data)new Wallet.Data().ReadXML()).coins);
	}

	[Fact]
	public void HoneyMeter_DrainsByTheUpgradeLevelWarnsWhenLowAndEmptyEndsTheRun()
	{
		Game g = Boot();
		HoneyMonitor honey = Game.Player.HoneyMonitor;
		// A full meter lasts 4 s plus 4 s per owned level, 8 s here. After 2 s it should be near
		// 0.75 (checked as 0.72 to 0.78), and the HUD slider must match.
		honey.fullMeterTime = 4f;
		honey.fullMeterTimePerLevel = 4f;
		g.Own("honeyMeter");
		float meter = 1f;
		int low = 0, leave = 0;
		honey.OnHoneyUpdated += v => meter = v;
		honey.OnLowHoney += () => low++;
		honey.OnLeaveLowHoney += () => leave++;
		g.StartRun();
		// The bee moves off the centre line so no honey refills the meter.
		Game.Player.transform.position += new Vector3(1.1f, 0f, 0f);
		g.Wait(2f);
		Assert.InRange(meter, 0.72f, 0.78f);
		Assert.Equal(meter, Engine.Find("HoneyBar").GetComponent<UISlider>().sliderValue, 3);
		// At about 6.2 s (meter near 0.225) low honey has fired once and the warning tween is
		// running. A honeycomb lifts the meter out of the low state and stops the tween.
		g.Wait(4.2f);
		Assert.Equal(1, low);
		TweenColor warning = Engine.Find("HoneyBarBackground").GetComponent<TweenColor>();
		Assert.True(warning.enabled);
		honey.CollectHoneycomb(1);
		Assert.Equal(1, leave);
		Assert.False(warning.enabled);
		Assert.False(Game.Player.Health.Dead);
		// Left alone, the meter empties to 0 and the bee dies, and low honey fires a second time
		// on the way down.
		Assert.True(g.WaitUntil(() => Game.Player.Health.Dead, 5f));
		Assert.Equal(0f, meter);
		Assert.Equal(2, low);
	}

	/// <summary>
	/// With doubleHoney owned, honeycomb pickups must carry 10 and other honey 2, and
	/// CollectedHoney must equal the sum of all pickups.
	/// </summary>
	[Fact]
	public void Honey_DoubleHoneyDoublesEveryPickup()
	{
		Game g = Boot();
		g.Own("doubleHoney");
		List<HoneyEventArg> pickups = new List<HoneyEventArg>();
		Game.Player.HoneyMonitor.OnHoneyCollected += pickups.Add;
		g.StartRun();
		g.Wait(2f);
		Assert.NotEmpty(pickups);
		Assert.All(pickups, p => Assert.Equal(p.IsHoneyComb ? 10 : 2, p.Amount));
		Assert.Equal(pickups.Sum(p => p.Amount), Game.Player.HoneyMonitor.CollectedHoney);
	}

	/// <summary>
	/// Easy mode starts with 3 lives, and a hit during the portal dash costs none. Afterwards two
	/// hits leave the bee alive and two more leave it dead, with OnDeath raised once.
	/// </summary>
	[Fact]
	public void Health_EasyModeLivesMatchTheHeartsAndHitsCountOnlyWhenVulnerable()
	{
		Game g = Boot();
		g.Own("easyMode");
		Profile.EasyMode = true;
		int deaths = 0;
		Game.Player.Health.OnDeath += () => deaths++;
		g.StartRun();
		Health health = Game.Player.Health;
		Assert.Equal(3, health.Lifes);
		Game.Player.Ai.ActivateDistancePortal();
		health.OnHit();
		Assert.Equal(3, health.Lifes);
		Assert.True(g.WaitUntil(() => !Game.Player.Ai.portalBehaviour.enabled, 4f));
		health.OnHit();
		health.OnHit();
		Assert.False(health.Dead);
		health.OnHit();
		health.OnHit();
		Assert.True(health.Dead);
		Assert.Equal(1, deaths);
		ToResults(g);
		// Restarting from the results revives the same Health object with 3 lives.
		g.Do("click ResultRestartButton");
		g.Do("click TouchModeButton");
		Assert.False(health.Dead);
		Assert.Equal(3, health.Lifes);
	}

	[Fact]
	public void Level_RisesOneStepPastEachFinalDistanceUpToTheLastWithItsSpeed()
	{
		Game g = Boot();
		g.Own("easyMode");
		Profile.EasyMode = true;
		g.StartRun();
		g.Do("click PauseButton");
		LevelManager levels = GameManager.LevelManager;
		MovementMotor motor = Game.Player.Motor;
		// In a paused easy-mode run, 150 is still Easy at 7, 151 is Easy2 at 7.5, and 1500 is
		// Medium at 8.
		SetDistance(150);
		Assert.Equal(Level.Easy, levels.level);
		Assert.Equal(7f, motor.Speed);
		SetDistance(151);
		Assert.Equal(Level.Easy2, levels.level);
		Assert.Equal(7.5f, motor.Speed);
		SetDistance(1500);
		Assert.Equal(Level.Medium, levels.level);
		Assert.Equal(8f, motor.Speed);
		// Each further metre rises one level: 1501, 1502 and 1503 give Medium2 and the next two
		// levels at 8.5, 9 and 9.5. Medium2 + i assumes these levels are consecutive in the enum.
		float[] speeds = { 8.5f, 9f, 9.5f };
		for (int i = 0; i < speeds.Length; i++)
		{
			SetDistance(1501 + i);
			Assert.Equal(Level.Medium2 + i, levels.level);
			Assert.Equal(speeds[i], motor.Speed);
		}
		// Hard2 is the last level a run reaches.
		SetDistance(1510);
		Assert.Equal(Level.Hard2, levels.level);
	}

	[Fact]
	public void World_APortalMovesToTheNextWorldOnceAndTheklaJoinsOnlyWhenBought()
	{
		Game g = Boot();
		g.StartRun();
		WorldsManager worlds = GameManager.WorldsManager;
		HashSet<WorldsManager.Worlds> seen = new HashSet<WorldsManager.Worlds> { worlds.CurrentWorld };
		Assert.Equal(WorldsManager.Worlds.Forest, worlds.CurrentWorld);
		// Two calls in a row move only one world, Forest to Pond. After 2.1 s a further call moves
		// on and wraps back to Forest.
		worlds.ChangeWorldTo();
		worlds.ChangeWorldTo();
		Assert.Equal(WorldsManager.Worlds.Pond, worlds.CurrentWorld);
		g.Wait(2.1f);
		worlds.ChangeWorldTo();
		Assert.Equal(WorldsManager.Worlds.Forest, worlds.CurrentWorld);

		// Once thekla is bought and the run restarted, three spaced changes visit three different
		// worlds and end back on Forest.
		Store.SetPurchasedItem(Game.Item<PermanentItem>("thekla"));
		g.Do("click PauseButton");
		g.Do("click PauseRestartButton");
		g.SkipToFlight();
		Assert.Equal(WorldsManager.Worlds.Forest, worlds.CurrentWorld);
		for (int i = 0; i < 3; i++)
		{
			g.Wait(2.1f);
			worlds.ChangeWorldTo();
			seen.Add(worlds.CurrentWorld);
		}
		Assert.Equal(3, seen.Count);
		Assert.Equal(WorldsManager.Worlds.Forest, worlds.CurrentWorld);
	}
}
