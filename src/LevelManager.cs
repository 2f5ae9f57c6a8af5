/*
 * Advances the difficulty level as the player's distance grows and announces each step through
 * OnLevelUpdated. Every distance update compares the distance with the current level's
 * finalDistance, and a game load resets the level to Easy.
 */
using System;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	[Serializable]
	public class Settings
	{
		public int finalDistance;
	}
	
	[Serializable]
	public class Config : ConfigTemplate<Settings>
	{
	}
	
	public Config config;
	
	public Level level;
	
	private Level lastLevel;
	private Player player;
	
	public static event Action<Level> OnLevelUpdated;
	
	private static LevelManager _instance;
	private static LevelManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = (LevelManager)FindObjectOfType(typeof(LevelManager));
			
			return _instance;
		}
	}
	
	void Awake()
	{
		player = GameManager.Player;
		
		player.DistanceMonitor.OnDistanceUpdated += OnPlayerDistanceUpdated;
		GameCycle.OnGameLoaded += OnGameLoaded;
	}
	
	void OnDestroy()
	{
		player.DistanceMonitor.OnDistanceUpdated -= OnPlayerDistanceUpdated;
		GameCycle.OnGameLoaded -= OnGameLoaded;
	}
	
	void OnPlayerDistanceUpdated (int playerDistance)
	{
		// lastLevel is set to Hard2 on load, so progression stops once the final level is reached.
		if(level == lastLevel)
			return;
		
		if(playerDistance <= config.GetSettings(level).finalDistance)
			return;
			
		// The level moves up one step per update. For example, at Easy with finalDistance 100, a
		// distance of 101 gives Easy2.
		level = level + 1;
		
		if(OnLevelUpdated != null)
			OnLevelUpdated(level);
	}
	
	void OnGameLoaded ()
	{
		level = Level.Easy;
		lastLevel = Level.Hard2;
	}
}
