// The player's lives: obstacle hits and an empty honey meter take them, a game load or an extra chance restores them.
using System;
using UnityEngine;

public class Health : MonoBehaviour
{
	public event Action OnHitObstacle;
	public event Action OnDeath;

	private Player player;
	private HoneyMonitor honeyMonitor;
	private int lifes;
	private bool dead;

	public int Lifes
	{
		get { return lifes; }
	}

	/// <summary>
	/// Stays true from the death until the next game load or an extra chance.
	/// </summary>
	public bool Dead
	{
		get { return dead; }
	}

	public bool Invincible { get; set; }

	void Awake()
	{
		player = GameManager.Player;
		honeyMonitor = player.HoneyMonitor;
		honeyMonitor.OnEmptyHoney += Die;
		GameCycle.OnGameLoaded += Revive;
	}

	void OnDestroy()
	{
		honeyMonitor.OnEmptyHoney -= Die;
		GameCycle.OnGameLoaded -= Revive;
	}

	/// <summary>
	/// Hits while dead, invincible or dashing through a hive portal (the dash cannot steer) count
	/// for nothing.
	/// </summary>
	public void OnHit()
	{
		if (dead || Invincible || player.Ai.portalBehaviour.enabled)
			return;
		lifes--;
		if (OnHitObstacle != null)
			OnHitObstacle();
		if (lifes <= 0)
			Die();
	}

	/// <summary>
	/// Alive with full lives: one outside easy mode, one per HUD heart in easy mode.
	/// </summary>
	internal void Revive()
	{
		UIGameManager ui = UIGameManager.Instance;
		lifes = Profile.EasyMode && ui != null ? ui.uiHud.hearts.Count : 1;
		dead = false;
	}

	private void Die()
	{
		if (dead)
			return;
		dead = true;
		lifes = 0;
		if (OnDeath != null)
			OnDeath();
	}
}
