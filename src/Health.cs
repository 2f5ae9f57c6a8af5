using System;
using UnityEngine;

/// <summary>
/// The player's lives: obstacle hits and an empty honey meter take them, the menu, a game load or
/// an extra chance restores them.
/// </summary>
public class Health : MonoBehaviour
{
	public event Action OnHitObstacle;
	public event Action OnDeath;

	private Player player;
	private HoneyMonitor honeyMonitor;

	public int Lifes { get; private set; }

	// Stays true from the death until the menu, the next game load or an extra chance.
	public bool Dead { get; private set; }

	public bool Invincible { get; set; }

	void Awake()
	{
		player = GameManager.Player;
		honeyMonitor = player.HoneyMonitor;
		honeyMonitor.OnEmptyHoney += Die;
		GameCycle.OnGameLoaded += Revive;
		GameCycle.OnMenuCalled += Revive;
	}

	void OnDestroy()
	{
		honeyMonitor.OnEmptyHoney -= Die;
		GameCycle.OnGameLoaded -= Revive;
		GameCycle.OnMenuCalled -= Revive;
	}

	// Hits while dead, invincible or dashing through a hive portal (the dash cannot steer) count
	// for nothing.
	public void OnHit()
	{
		if (Dead || Invincible || player.Ai.portalBehaviour.enabled)
			return;
		Lifes--;
		if (OnHitObstacle != null)
			OnHitObstacle();
		if (Lifes <= 0)
			Die();
	}

	// Alive with full lives: one outside easy mode, one per HUD heart in easy mode.
	internal void Revive()
	{
		Lifes = Profile.EasyMode ? UIGameManager.Instance.uiHud.hearts.Count : 1;
		Dead = false;
	}

	private void Die()
	{
		if (Dead)
			return;
		Dead = true;
		Lifes = 0;
		if (OnDeath != null)
			OnDeath();
	}
}
