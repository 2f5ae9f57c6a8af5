/*
 * Runs the in-game HUD: distance labels, a honey slider, life hearts, the current collectible
 * icon, and timed pop-ups for missions and collectibles. Awake subscribes to player, honey,
 * health, manager and game-cycle events, and OnDestroy unsubscribes from each. Update animates
 * honey recovery. It also steps through both pop-ups, which share startingTime and retracted. A
 * collectible pop-up waits while a mission pop-up is showing. Queued missions wait while a
 * collectible is pending.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections;

public class UIHud : UIScreen
{
	public UILabel[] distanceLabel;
	public UILabelAnimation honeyCollected;
	public ParticleSystem honeyParticle;
	public float popupRetractTime;
	public Transform targetPosition;
	public GameObject tutorial;
	public List<GameObject> hiddenRose;
	/// <summary>
	/// Keeps the first-race tutorial to at most one showing per HUD object.
	/// </summary>
	private bool alreadyShowTutorial;
	
	// Collectible popup
	public TweenPosition collectiblePopup;
	public UILabel collectibleLabel;
	public List<string> collectibleKeys;
	public List<GameObject> collectibleIcons;
	
	/// <summary>
	/// True from OnGotCollectible until the collectible pop-up has gone out and come back.
	/// </summary>
	private bool gotCollectible = false;
	
	// Mission complete	
	public UIMission missionCompleted;
	public TweenPosition missionPopup;
	
	/// <summary>
	/// Created in Start, so OnMissionCompleted checks it for null.
	/// </summary>
	private Queue<Mission> queuedMissions;
	private Mission currentMission;
	
	/// <summary>
	/// Time the current pop-up phase began, and whether its retract toggle has already run.
	/// </summary>
	private float startingTime;
	private bool retracted;

	/// <summary>
	/// Captured in OnEnable and written back in Start and OnGameFinished.
	/// </summary>
	private Vector3 startPosition;

	// Honey
	public UISlider honeySlider;
	public UISprite honeyBackground;

	/// <summary>
	/// The setter keeps the slider in step with the stored value.
	/// </summary>
	private float CurrentHoney 
	{ 
		get
		{
			return currentHoney;
		}
		set
		{
			currentHoney = value;
			honeySlider.sliderValue = currentHoney;
		}
	}

	private float currentHoney;

	/// <summary>
	/// Recovery runs from startRecoveryHoney toward recoveredHoney and ends at endRecoveryTime.
	/// </summary>
	private float startRecoveryHoney, endRecoveryTime, recoveredHoney;
	private bool recovering;

	public List<UIHudHeart> hearts;
	public bool startExtraChance;

	private Player player;
	private HoneyMonitor honeyMonitor;

	private TweenColor tweenColorScript;

	public override void Open()
	{
		base.Open();

		// On the first race with no collectible yet, the HUD reveals the hiddenRose objects and
		// freezes time; CloseTutorialWindow restores timeScale.
		if (Profile.NumberOfRaces == 1 && Profile.CurrentCollectible == -1 && !alreadyShowTutorial)
		{
			alreadyShowTutorial = true;
			foreach (GameObject gobj in hiddenRose)
			{
				gobj.gameObject.SetActiveRecursively(true);
				
			}
			Time.timeScale = 0;
		}
		
		// Hearts appear only in easy mode, with one lit per remaining life.
		if (Profile.EasyMode)
		{
			for (int i = 0; i < hearts.Count; i++)
			{
				hearts[i].isOn = i < player.Health.Lifes;
			}
		}
		else
		{
			hearts.ForEach(delegate(UIHudHeart h) {
				h.gameObject.SetActiveRecursively(false);
			});
		}
		SetIcon(GameManager.CollectiblesManager.CurrentCollectible);
		honeyCollected.Update(Wallet.CurrentCoins + GameManager.Player.HoneyMonitor.CollectedHoney, Wallet.CurrentCoins + GameManager.Player.HoneyMonitor.CollectedHoney, string.Empty);
	}

	void Awake()
	{
		tweenColorScript = honeyBackground.GetComponent<TweenColor>();

		player = GameManager.Player;
		honeyMonitor = player.HoneyMonitor;
		
		// Both distance events feed the same label update.
		player.DistanceMonitor.OnDistancePortalUpdated += OnDistanceUpdated;
		player.DistanceMonitor.OnDistanceUpdated += OnDistanceUpdated;
		honeyMonitor.OnHoneyUpdated += OnHoneyUpdated;
		honeyMonitor.OnHoneyRecovered += OnHoneyRecovered;
		honeyMonitor.OnHoneyCollected += OnHoneyCollected;
		honeyMonitor.OnLowHoney += OnLowHoney;
		honeyMonitor.OnLeaveLowHoney += OnLeaveLowHoney;
		player.Health.OnHitObstacle += OnHit;
		player.Health.OnDeath += OnHit;
		GameManager.ConsumablesManager.OnExtraChanceEnd += OnExtraChance;
		GameCycle.OnGameLoaded += OnGameLoaded;
		GameCycle.OnGameFinished += OnGameFinished;
		GameManager.CollectiblesManager.OnGotCollectible += OnGotCollectible;
		MissionManager.OnMissionCompleted += OnMissionCompleted;
	}

	void OnEnable()
	{
		startPosition = missionPopup.transform.localPosition;
	}

	void Start()
	{
		// Also run by OnGameLoaded. It drops running coroutines and pending missions, puts the
		// mission pop-up back and resets honey state.
		StopAllCoroutines();
		queuedMissions = new Queue<Mission>();

		missionPopup.transform.localPosition = startPosition;

		CurrentHoney = 0;
		startRecoveryHoney = 0;
		recoveredHoney = 100;
		recovering = false;
		
		OnDistanceUpdated(0);
		honeyCollected.Update(Wallet.CurrentCoins, Wallet.CurrentCoins, string.Empty);
	}
	
	void OnDestroy()
	{
		if (player && player.DistanceMonitor)
		{
			player.DistanceMonitor.OnDistanceUpdated -= OnDistanceUpdated;
			player.DistanceMonitor.OnDistancePortalUpdated -= OnDistanceUpdated;
		}
		if (player && honeyMonitor) 
		{
			honeyMonitor.OnHoneyUpdated -= OnHoneyUpdated;
			honeyMonitor.OnHoneyRecovered -= OnHoneyRecovered;
			honeyMonitor.OnHoneyCollected -= OnHoneyCollected;
			honeyMonitor.OnLowHoney -= OnLowHoney;
			honeyMonitor.OnLeaveLowHoney -= OnLeaveLowHoney;
		}
		if (player && player.Health)
		{
			player.Health.OnHitObstacle -= OnHit;
			player.Health.OnDeath -= OnHit;
		}
		if (GameManager.ConsumablesManager)
		{
			GameManager.ConsumablesManager.OnExtraChanceEnd -= OnExtraChance;
		}

		GameCycle.OnGameLoaded -= OnGameLoaded;
		GameCycle.OnGameFinished -= OnGameFinished;
		MissionManager.OnMissionCompleted -= OnMissionCompleted;
		if (GameManager.CollectiblesManager)
		{
			GameManager.CollectiblesManager.OnGotCollectible -= OnGotCollectible;
		}
	}

	void Update()
	{
		if (recovering)
		{
			// Mathf.Lerp clamps t, which falls from 1 to 0 over one second. Example: from 40
			// toward 70, t 0.5 gives 55.
			CurrentHoney = Mathf.Lerp(recoveredHoney, startRecoveryHoney, (endRecoveryTime - Time.time));
			// A target at or below the start value ends recovery on the first frame.
			if (CurrentHoney >= recoveredHoney)
			{
				recovering = false;
				recoveredHoney = 100;
			}
		}

		// Collectible pop-up: after popupRetractTime it toggles back and startingTime moves
		// forward by the tween duration. Once that passes, the collectible is done. Example:
		// retract time 3 and duration 0.5, collected at 10, toggled after 13, done after 13.5.
		if (gotCollectible &&
		    currentMission == null && 
		    Time.time - startingTime > popupRetractTime)
		{
			if (!retracted)
			{
				collectiblePopup.Toggle();
				startingTime += collectiblePopup.duration;
				retracted = true;
			}
			else
			{
				retracted = false;
				gotCollectible = false;
			}
		}

		// Starts the next mission only when neither pop-up is showing.
		if (queuedMissions.Count > 0 && currentMission == null && !gotCollectible)
		{
			currentMission = queuedMissions.Dequeue();
			startingTime = Time.time;
	        retracted = false;
			missionCompleted.Mission = currentMission;
			missionPopup.Toggle();
		}

		if (currentMission == null)
		{
			return;
		}

		// Same two phases for the mission pop-up. When it has gone, a waiting collectible restarts
		// the timer and slides in.
		if (Time.time - startingTime > popupRetractTime)
		{
			if (!retracted)
			{
				missionPopup.Toggle();
				startingTime += missionPopup.duration;
	        	retracted = true;
			}
			else
			{
				currentMission = null;
				retracted = false;
				if (gotCollectible)
				{
					startingTime = Time.time;
					collectiblePopup.Toggle();
				}
			}
		}
	}

	private void OnDistanceUpdated(int distance)
	{
		foreach (UILabel label in distanceLabel)
		{
			// Writes the distance with an "m" suffix, as in "120m", to every label.
			label.text = string.Empty + distance + "m";
		}
	}

	private void OnHoneyUpdated(float percentage)
	{
		// During recovery, updates move the recovery target rather than the slider, so the
		// animation is not cut short.
		if (recovering)
		{
			recoveredHoney = percentage;
		}
		else
		{
			CurrentHoney = percentage;
		}
	}

	/// <summary>
	/// Starts a one-second animation from the slider's current value.
	/// </summary>
	private void OnHoneyRecovered(float percentage)
	{
		recoveredHoney = percentage;
		endRecoveryTime = Time.time + 1;
		startRecoveryHoney = CurrentHoney;

		recovering = true;
	}

	private void Pause()
	{
		if (player.Health.Dead) return;

		GameCycle.PauseGame();
	}
	
	private void OnMissionCompleted(Mission mission)
	{	
		if (queuedMissions != null && mission != null)
		{
			queuedMissions.Enqueue(mission);
		}
		// A pop-up on screen keeps its state; the queued mission shows after it.
		if (currentMission == null && !gotCollectible)
		{
			retracted = false;
		}
	}

	private void OnGotCollectible(int index)
	{
		gotCollectible = true;
		SetIcon(index);
		// index must be valid for collectibleKeys; only SetIcon tolerates an out-of-range index.
		collectibleLabel.text = Localization.instance.Get(collectibleKeys[index]);
		// While a mission pop-up is on screen, the collectible pop-up shows once it has gone.
		if (currentMission == null)
		{
			startingTime = Time.time;
			retracted = false;
			collectiblePopup.Toggle();
		}
	}

	private void OnGameLoaded()
	{
		// Re-running Start resets the HUD for the new game.
		Start();
	}

	private void OnGameFinished()
	{
		// Stops the mission tween and puts the pop-up back at its captured position.
		missionPopup.enabled = false;
		missionPopup.position = startPosition;
	}

	void OnApplicationPause(bool paused)
	{
		// Pauses on any pause notice while a game is running and not already paused.
		if (GameCycle.playing && !GameCycle.paused)
		{
			GameCycle.PauseGame();
		}
	}

	private void OnHit()
	{
		// Heart i is lit while i is below Lifes. Example: 2 lives and 3 hearts light hearts 0 and
		// 1.
		for (int i = 0; i < hearts.Count; i++)
		{
			hearts[i].isOn = i < player.Health.Lifes;
		}
	}

	private void OnExtraChance()
	{		
		for (int i = 0; i < hearts.Count; i++)
		{
			hearts[i].isOn = i < player.Health.Lifes;
		}
		startExtraChance = true;
	}

	private void OnHoneyCollected(HoneyEventArg honeyArg)
	{	
		// Adds the pickup to GameManager.Honey, then counts the label up from its current number
		// to wallet plus honey.
		GameManager.Honey += honeyArg.Amount;

		targetPosition.GetComponent<Animation>().Play();
		honeyParticle.Play();
		honeyCollected.Update(int.Parse(honeyCollected.labels[0].text), Wallet.CurrentCoins + GameManager.Honey, string.Empty);

		// StartCoroutine needs an active object, so the count animation is skipped while hidden.
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(honeyCollected.Animate());
		}
	}
	
	private void OnLeaveLowHoney()
	{
		if (tweenColorScript != null)
		{
			// Stops the warning tween and restores the plain background colour.
			tweenColorScript.enabled = false;
			tweenColorScript.Reset();
			honeyBackground.color = Color.white;
		}
	}

	private void OnLowHoney()
	{
		if (tweenColorScript != null)
		{
			tweenColorScript.Play(true);
		}
	}

	void HelpClicked()
	{
		// Help opens only in accelerometer control mode.
		if (GameManager.ControlMode == GameControlMode.AccelerometerMode)
		{
			GameCycle.GameHelp();
		}
	}

	private void SetIcon(int index)
	{
		// Hides every icon first, so an index such as -1 leaves none shown.
		collectibleIcons.ForEach(delegate(GameObject icon) {
			icon.SetActiveRecursively(false);
		});
		
		if (index < 0 || index >= collectibleIcons.Count)
		{
			return;
		}
		
		collectibleIcons[index].SetActiveRecursively(true);
	}

	private void CloseTutorialWindow()
	{
		tutorial.gameObject.SetActiveRecursively(false);
		// Undoes the time freeze set when the tutorial was revealed in Open.
		Time.timeScale = 1;
	}
}
