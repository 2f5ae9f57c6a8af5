/*
 * Turns gameplay and game-cycle events into voice lines, effects and music through SoundFXManager
 * and SoundMusicManager. Awake caches the player, honey monitor, AI, managers and health component
 * and subscribes to their events. OnDestroy unsubscribes from the same cached objects. Voice
 * aliases are built as character prefix + clip name + language suffix, for example "Maya_" +
 * "enter_hive" + "_English"; the death, honey-death and collision clips omit the suffix. Awake
 * ends by calling OnMenuCalled, so the intro music starts at once.
 */
using UnityEngine;

public class SoundEventConnector : MonoBehaviour
{
	Player player;
	HoneyMonitor honeyMonitor;
	AI ai;
	WorldsManager worldsManager;
	CollectiblesManager collectiblesManager;
	ConsumablesManager consumablesManager;
	Health health;
	
	string soundPrefix = "Maya_";

	string languagePrefix = "_English";
	string[] availableLanguages = {"English", "Portuguese"};

	#region mon
	void Awake()
	{
		// This runs before any subscription, so soundPrefix already matches the selected character
		// when the first event arrives.
		OnChangePlayer(Profile.SelectedPlayer);
		
		PlayerSelection.OnChangePlayer += OnChangePlayer;
		
		player = GameManager.Player;
		honeyMonitor = player.HoneyMonitor;
		ai = player.Ai;
		worldsManager = GameManager.WorldsManager;
		collectiblesManager = GameManager.CollectiblesManager;
		consumablesManager = GameManager.ConsumablesManager;
		health = player.Health;
		
		GameCycle.OnInitialTransition += OnInitialTransition;
		GameCycle.OnGameLoaded += OnGameLoaded;
		GameCycle.OnGameUnloaded += OnGameUnloaded;
		GameCycle.OnGamePaused += OnGamePaused;
		GameCycle.OnGameFinished += OnGameFinished;
		GameCycle.OnMenuCalled += OnMenuCalled;
		
		honeyMonitor.OnHoneyCollected += OnHoneyCollected;
		honeyMonitor.OnEmptyHoney += OnEmptyHoney;
		honeyMonitor.OnLowHoney += OnLowHoney;
		
		MissionManager.OnMissionCompleted += OnMissionCompleted;
		ai.portalBehaviour.OnDistancePortalMovementBegin += OnDistancePortalMovementBegin;
		worldsManager.OnWorldChangeBegin += OnWorldChangeBegin;
		collectiblesManager.OnGotCollectible += OnGotCollectible;
		consumablesManager.OnGoldenHiveBegin += OnGoldenHiveBegin;
		consumablesManager.OnSilverHiveBegin += OnGoldenHiveBegin;
		consumablesManager.OnExtraChanceBegin += OnExtraChance;
		
		health.OnHitObstacle += OnHitObstacle;
		health.OnDeath += OnDeath;
		
		// Seeds Unity's random generator from the whole seconds since level load; the cast drops
		// the fraction.
		Random.seed = (int)Time.timeSinceLevelLoad;
		
		string language = Application.systemLanguage.ToString();
		foreach(string s in availableLanguages)
		{
			if(language.Equals(s))
			{
				languagePrefix = "_"+language;
				break;
			}
		}

		languagePrefix = "_English";

		OnMenuCalled();
	}

	void OnDestroy()
	{
		PlayerSelection.OnChangePlayer -= OnChangePlayer;
		
		GameCycle.OnInitialTransition -= OnInitialTransition;
		GameCycle.OnGameLoaded -= OnGameLoaded;
		GameCycle.OnGameUnloaded -= OnGameUnloaded;
		GameCycle.OnGamePaused -= OnGamePaused;
		GameCycle.OnGameFinished -= OnGameFinished;
		GameCycle.OnMenuCalled -= OnMenuCalled;
		
		honeyMonitor.OnHoneyCollected -= OnHoneyCollected;
		honeyMonitor.OnEmptyHoney -= OnEmptyHoney;
		honeyMonitor.OnLowHoney -= OnLowHoney;
		
		MissionManager.OnMissionCompleted -= OnMissionCompleted;
		ai.portalBehaviour.OnDistancePortalMovementBegin -= OnDistancePortalMovementBegin;
		worldsManager.OnWorldChangeBegin -= OnWorldChangeBegin;
		collectiblesManager.OnGotCollectible -= OnGotCollectible;
		consumablesManager.OnGoldenHiveBegin -= OnGoldenHiveBegin;
		consumablesManager.OnSilverHiveBegin -= OnGoldenHiveBegin;
		consumablesManager.OnExtraChanceBegin -= OnExtraChance;
		
		health.OnHitObstacle -= OnHitObstacle;
		health.OnDeath -= OnDeath;
	}
	#endregion

	void OnChangePlayer( PlayerSelection.Player _currentPlayer )
	{
		// Any character other than Maya gets the Willy_ prefix.
		if(_currentPlayer == PlayerSelection.Player.Maya)
			soundPrefix = "Maya_";
		else
			soundPrefix = "Willy_";	
	}
	
	#region game cycle
	void OnInitialTransition()
	{
		// Random.value lies in [0, 1], so each of the two start clips is chosen about half the
		// time.
		if(Random.value > 0.5)
			SoundFXManager.Play(soundPrefix+"gamestart"+languagePrefix);
		else
			SoundFXManager.Play(soundPrefix+"gamestart02"+languagePrefix);
	}
	
	void OnGameLoaded()
	{
		// The loop starts only when no music is playing, so a track that is already running is not
		// restarted.
		if(!SoundMusicManager.IsPlaying())
			SoundMusicManager.Play("music_loop");
	}
	
	void OnGameUnloaded()
	{
		SoundFXManager.StopAll();
	}
	
	void OnGamePaused()
	{
		SoundFXManager.StopAll();
	}
	
	void OnGameFinished()
	{
		SoundFXManager.StopAll();
		
		SoundFXManager.Play("summaryScreen");
	}
	
	void OnMenuCalled()
	{
		SoundMusicManager.Play("music_intro");

		AudioClip source = SoundMusicManager.GetAudioClip("music_intro");
		float time;
		
		// The loop is scheduled to begin when the intro ends. If the intro clip cannot be found,
		// the loop starts after one second instead.
		if(source != null)
			time = source.length;
		else
			time = 1;
		
		Invoke("PlayGameMusic", time);
	}
	
	void PlayGameMusic()
	{
		SoundMusicManager.Play("music_loop");
	}
	#endregion
	
	#region HoneyMonitor
	void OnHoneyCollected(HoneyEventArg honeyArg)
	{
		SoundFXManager.Play("coin");		
		if(honeyArg.IsHoneyComb)
			SoundFXManager.Play(soundPrefix+"honey_honeycomb"+languagePrefix);
	}
	
	void OnEmptyHoney()
	{
		SoundFXManager.Play(soundPrefix+"honeydeath");
	}
	
	void OnLowHoney()
	{
		string honeyLowAlias = "warning";
	
		// Random.Range(0, 2) yields 0 or 1, so the 02 variant plays half the time, but never for
		// Portuguese.
		if(!languagePrefix.Equals("_Portuguese") && Random.Range(0, 2) == 0)
			honeyLowAlias += "02";

		SoundFXManager.Play(soundPrefix+honeyLowAlias+languagePrefix);
	}
	#endregion
	
	#region gameplay events
	void OnDistancePortalMovementBegin(float time)
	{
		SoundFXManager.Play(soundPrefix+"enter_hive"+languagePrefix);
	}
	
	/// <summary>
	/// Golden and silver hive starts both arrive here and play the same line as a distance portal.
	/// </summary>
	void OnGoldenHiveBegin()
	{
		SoundFXManager.Play(soundPrefix+"enter_hive"+languagePrefix);
	}
	
	void OnWorldChangeBegin(WorldsManager.Worlds _world)
	{
		SoundFXManager.Play(soundPrefix+"enter_portal"+languagePrefix);
	}
	
	void OnMissionCompleted(Mission mission)
	{
		SoundFXManager.Play(soundPrefix+"commemoration"+languagePrefix);
	}
	
	void OnGotCollectible(int _collectible)
	{
		SoundFXManager.Play(soundPrefix+"commemoration"+languagePrefix);
	}
	
	void OnHitObstacle()
	{
		SoundFXManager.Play(soundPrefix+"obstacle_collision");
	}
	
	void OnDeath()
	{
		// All effects stop first, so the death sound plays without overlap.
		SoundFXManager.StopAll();
		
		SoundFXManager.Play(soundPrefix+"death");
	}
	
	void OnExtraChance()
	{
		SoundFXManager.Play(soundPrefix+"revive"+languagePrefix);
		// Reviving restarts the music loop.
		SoundMusicManager.Play("music_loop");
	}
	#endregion
}
