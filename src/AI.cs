using System;
using UnityEngine;

/// <summary>
/// The player's state machine: keeps exactly one movement behaviour enabled, following the game
/// cycle, health, world changes, hive portals and consumables.
/// </summary>
public class AI : MonoBehaviour
{
	public IdleMovement idleBehaviour;
	public StartMovement startBehaviour;
	public FlyMovement flyBehaviour;
	public DeathMovement deathBehaviour;
	public ChangeWorldMovement changeWorldBehaviour;
	public DistancePortalMovement portalBehaviour;

	// Dash lengths in metres.
	public int portalDistance = 100;
	public int silverHiveDistance = 250;
	public int goldenHiveDistance = 500;

	private Player player;
	private Health health;
	private WorldsManager worldsManager;
	private ConsumablesManager consumables;
	private Behaviour[] behaviours;
	private Action dashEnd;
	private bool changingWorld;

	void Awake()
	{
		player = GameManager.Player;
		health = player.Health;
		worldsManager = GameManager.WorldsManager;
		consumables = GameManager.ConsumablesManager;
		behaviours = new Behaviour[] { idleBehaviour, startBehaviour, flyBehaviour, deathBehaviour, changeWorldBehaviour, portalBehaviour };

		GameCycle.OnMenuCalled += OnMenuCalled;
		GameCycle.OnInitialTransition += OnInitialTransition;
		GameCycle.OnGameLoaded += OnGameLoaded;
		GameCycle.OnGameInit += OnGameInit;
		health.OnDeath += OnDeath;
		worldsManager.OnWorldChangeBegin += OnWorldChangeBegin;
		consumables.OnSilverHiveBegin += OnSilverHiveBegin;
		consumables.OnGoldenHiveBegin += OnGoldenHiveBegin;
		consumables.OnExtraChanceBegin += OnExtraChanceBegin;
	}

	void OnDestroy()
	{
		GameCycle.OnMenuCalled -= OnMenuCalled;
		GameCycle.OnInitialTransition -= OnInitialTransition;
		GameCycle.OnGameLoaded -= OnGameLoaded;
		GameCycle.OnGameInit -= OnGameInit;
		health.OnDeath -= OnDeath;
		worldsManager.OnWorldChangeBegin -= OnWorldChangeBegin;
		consumables.OnSilverHiveBegin -= OnSilverHiveBegin;
		consumables.OnGoldenHiveBegin -= OnGoldenHiveBegin;
		consumables.OnExtraChanceBegin -= OnExtraChanceBegin;
	}

	// The world change is over once every block has swapped its objects; checked here, after every
	// OnWorldChangeBegin handler has raised the count.
	void Update()
	{
		if (!changingWorld || worldsManager.NumBlocksChanging > 0)
			return;
		changingWorld = false;
		if (changeWorldBehaviour.enabled)
			Switch(flyBehaviour);
		player.WorldChangeAnimationEnded();
	}

	public void ActivateDistancePortal()
	{
		Dash(portalDistance, null);
	}

	public void DisableDistancePortal()
	{
		Switch(flyBehaviour);
	}

	// Disables every other behaviour, then enables next (null leaves all off); leaving a hive
	// consumable's dash reports its end.
	private void Switch(Behaviour next)
	{
		foreach (Behaviour behaviour in behaviours)
		{
			if (behaviour != next && behaviour.enabled)
				behaviour.enabled = false;
		}
		if (next != null)
			next.enabled = true;
		if (next != portalBehaviour && dashEnd != null)
		{
			Action end = dashEnd;
			dashEnd = null;
			end();
		}
	}

	// A dash started during another one restarts from the current distance.
	private void Dash(int distance, Action onEnd)
	{
		Switch(null);
		portalBehaviour.Distance = distance;
		dashEnd = onEnd;
		Switch(portalBehaviour);
	}

	private void OnMenuCalled()
	{
		Switch(idleBehaviour);
	}

	private void OnInitialTransition()
	{
		Switch(startBehaviour);
	}

	private void OnGameLoaded()
	{
		Switch(null);
	}

	private void OnGameInit()
	{
		Switch(flyBehaviour);
	}

	private void OnDeath()
	{
		Switch(deathBehaviour);
	}

	private void OnWorldChangeBegin(WorldsManager.Worlds world)
	{
		changingWorld = true;
		Switch(changeWorldBehaviour);
	}

	private void OnSilverHiveBegin()
	{
		Dash(silverHiveDistance, consumables.SilverHiveEnds);
	}

	private void OnGoldenHiveBegin()
	{
		Dash(goldenHiveDistance, consumables.GoldenHiveEnds);
	}

	private void OnExtraChanceBegin()
	{
		health.Revive();
		player.HoneyMonitor.Refill();
		Switch(flyBehaviour);
		consumables.ExtraChanceEnds();
	}
}
