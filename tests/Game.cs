// Test fixture: one game in its own temporary save folder, driven through HostApp commands, with the engine log captured.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
	public readonly string Folder = Path.Combine(Path.GetTempPath(), "beetest-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter log = new StringWriter();
	int checkedUpTo;

	// Starts the program (Loading scene); bare: only an empty engine whose saves go to the folder.
	public Game(bool bare = false)
	{
		BillingService.AnswerPaid = false;
		Engine.Log = log;
		if (bare)
		{
			Engine.Reset();
			Directory.CreateDirectory(Folder);
			Engine.PersistentDataPath = Folder;
		}
		else
		{
			HostApp.Setup(Folder);
		}
	}

	public string Log
	{
		get { return log.ToString(); }
	}

	// Runs a command that must succeed (it prints nothing).
	public void Do(string command)
	{
		Assert.Equal("", HostApp.Execute(command));
	}

	public void Wait(float seconds)
	{
		Engine.Run(seconds, HostApp.Step);
	}

	// Runs frames until the condition holds; false if it never did within max seconds.
	public bool WaitUntil(Func<bool> condition, float max = 20f)
	{
		for (float t = 0f; t < max; t += HostApp.Step)
		{
			if (condition())
			{
				return true;
			}
			Engine.Step(HostApp.Step);
		}
		return condition();
	}

	public static bool Active(string name)
	{
		return Engine.Find(name) != null;
	}

	public static string Label(string name)
	{
		GameObject go = Engine.Find(name);
		Assert.True(go != null, name + " is not shown");
		return go.GetComponent<UILabel>().text;
	}

	public static string Loc(string key)
	{
		return Localization.instance.Get(key);
	}

	public static float Alpha(string name)
	{
		return Engine.Find(name).GetComponent<UIWidget>().alpha;
	}

	// Active objects with that name.
	public static int Count(string name)
	{
		return Engine.SceneObjects().FindAll(go => go.activeInHierarchy && go.name == name).Count;
	}

	// A clip heard now: playing on an active source with the volume up.
	public static bool Playing(string clip)
	{
		return Engine.SceneObjects().Exists(go => go.activeInHierarchy && go.GetComponent<AudioSource>() != null
			&& go.GetComponent<AudioSource>().isPlaying && go.GetComponent<AudioSource>().volume > 0f
			&& go.GetComponent<AudioSource>().clip != null && go.GetComponent<AudioSource>().clip.name == clip);
	}

	public static T Item<T>(string id) where T : Item
	{
		return (T)Inventory.GetItem(id);
	}

	// Buys an item with coins given for it.
	public void Own(string id)
	{
		Item item = Inventory.GetItem(id);
		Wallet.AddCoins(int.Parse(item.Price));
		Assert.Equal(Store.Status.Success, Store.BuyItem(item));
	}

	public static Player Player
	{
		get { return GameWorld.Player; }
	}

	public string SavedFile(string name)
	{
		string path = Path.Combine(Folder, name);
		return File.Exists(path) ? File.ReadAllText(path) : null;
	}

	// Splash and loading, then the first-launch story plays out or the menu comes at once.
	public Game Boot()
	{
		Assert.True(WaitUntil(() => Engine.LoadedScene == "Game" && Time.timeSinceLevelLoad > 0f && Active("MenuScreen") && !Active("StoryInitScreen"), 40f), "the menu never showed");
		return this;
	}

	// Quit and start again on the same save folder.
	public Game Relaunch()
	{
		CheckNoCrash();
		HostApp.Setup(Folder);
		checkedUpTo = log.GetStringBuilder().Length;
		return Boot();
	}

	// Exceptions the engine caught and logged while the game ran (not while a reset tears the scene down).
	void CheckNoCrash()
	{
		Match crash = Regex.Match(log.ToString().Substring(checkedUpTo), @"Error: \w+Exception:[^\n]*");
		Assert.False(crash.Success, crash.Value);
	}

	// Play from the menu: pick a control mode in the popup, close the first-run tip and the equip screen, fly.
	public void StartRun(bool touch = true)
	{
		Do("click PlayButton");
		Assert.True(WaitUntil(() => Active("ControlModePopup"), 5f), "no control-mode popup");
		Do(touch ? "click TouchModeButton" : "click TiltModeButton");
		SkipToFlight();
	}

	// After a (re)start: closes the first-run tip and the equip screen if shown, until the HUD runs.
	public void SkipToFlight()
	{
		if (Active("EquipCloseButton"))
		{
			Do("click EquipCloseButton");
		}
		if (Active("TutorialCloseButton"))
		{
			Do("click TutorialCloseButton");
		}
		Assert.True(Active("Hud") && Player.Ai.flyBehaviour.enabled && Time.timeScale == 1f, "not flying");
	}

	// Puts the bee in the lane of the nearest active T ahead and flies on until it is met.
	public GameObject FlyInto<T>() where T : Component
	{
		Vector3 p = Player.transform.position;
		GameObject target = null;
		foreach (GameObject go in Engine.SceneObjects())
		{
			float z = go.transform.position.z;
			if (go.activeInHierarchy && go.GetComponent<T>() != null && z > p.z + 4f && (target == null || z < target.transform.position.z))
			{
				target = go;
			}
		}
		Assert.True(target != null, "nothing ahead to fly into");
		Player.transform.position = new Vector3(target.transform.position.x, p.y, p.z);
		float end = target.transform.position.z + 1f;
		WaitUntil(() => !target.activeInHierarchy || Player.transform.position.z > end, 15f);
		return target;
	}

	// Ends the run: obstacle hits until no life is left.
	public void Die()
	{
		Player.Health.OnHit();
		Player.Health.OnHit();
		Player.Health.OnHit();
	}

	public void Dispose()
	{
		string ran = log.ToString();
		Engine.Reset();
		BillingService.AnswerPaid = false;
		Engine.Log = Console.Out;
		if (Directory.Exists(Folder))
		{
			Directory.Delete(Folder, true);
		}
		log.GetStringBuilder().Length = ran.Length;
		CheckNoCrash();
	}
}

// Base of the test classes: the game a test starts is torn down after it, and its log checked for caught exceptions.
public abstract class GameTest : IDisposable
{
	Game game;

	protected Game Start(bool bare = false)
	{
		game = new Game(bare);
		return game;
	}

	protected Game Boot()
	{
		return Start().Boot();
	}

	public void Dispose()
	{
		if (game != null)
		{
			game.Dispose();
		}
	}
}
