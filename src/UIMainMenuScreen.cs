/*
 * Drives the main menu. On open it shows the bee for the selected player, matches the toggle
 * buttons to saved settings and hides options whose permanent items are not purchased. Button
 * handlers either raise the screen's events or change settings directly. A player switch plays an
 * exit animation on the current bee before swapping which of the two bee animations is shown. The
 * link and more-games buttons go through a hold-to-confirm parental popup: hold callbacks open,
 * fill or close the popup, the finish-tween callback completes a pending close, and a full hold
 * hides the popup and runs the action.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIMainMenuScreen : UIScreen
{
	/// <summary>
	/// Points at whichever of mayaAnim or willyAnim is currently shown. Open and
	/// CallOnEvadeAnimationEnd reassign it, and BeeMenuClicked compares it by reference to pick the
	/// voice clip.
	/// </summary>
	public Animation bee;
	public Animation mayaAnim;
	public Animation willyAnim;
	
	public UIOptionsTab optionsTab;
	
	public UIObjectToggleButton fxButton;
	public UIObjectToggleButton musicButton;
	public UIObjectToggleButton playerButton;
	public UIObjectToggleButton easyModeButton;
	
	public GameObject zoomButton;
	
	public GameObject storyEndButton;
	
	public string linkURL;
	
	/// <summary>
	/// Both items are looked up once in Awake, and UpdateOptionButtons treats a null item the same
	/// as an unpurchased one.
	/// </summary>
	private PermanentItem easyMode;
	private PermanentItem willy;
	
	private List<UIObjectToggleButton> purchasedFeatures;
	
	private bool inZoom;
	
	/// <summary>
	/// Set on a player toggle and cleared by UnlockTogglePlayer 1.2 seconds later, so repeated taps
	/// cannot start several switches while the bee is still animating.
	/// </summary>
	private bool justChangedPlayer;
	
	public event Action OnMoreGameCalled;
	
	public event Action OnStore;
	public event Action OnMission;
	public event Action OnZoom;
	public event Action OnMoreGames;
	public event Action<bool> OnSoundStateChanged;
	public event Action<bool> OnMusicStateChanged;
	
	/// <summary>
	/// Lets Escape quit only once per Open, because Open resets it.
	/// </summary>
	private bool backPressed;
	/// <summary>
	/// Guards the voice clip, so a second tap during the interact clip replays the animation but
	/// not the sound.
	/// </summary>
	private bool playingBeeMenuClickedSound;
	
	#region Parent Control Popup
	
	public TweenScale parentControlPopup;
	public UIFilledSprite waitTimeSlider;
	public UILocalize parentControlLabel;
	public UIShopParentalControlButton parentalLinkButton;
	public UIShopParentalControlButton moreGamesButton;
	
	/// <summary>
	/// openedParentControlPopup is true while the popup is up. waitingToClose marks a running close
	/// tween, after which OnFinishTweenParetalPopUp must hide the popup.
	/// </summary>
	bool openedParentControlPopup = false;
	bool waitingToClose = false;
	
	#endregion
	
	#region Accelerometer / Touch
	
	public UISprite accelerometerButton;
	public UISprite touchButton;
	
	#endregion
	
	/// <summary>
	/// Caches the two permanent items and wires both hold-to-confirm buttons to the parental popup
	/// handlers.
	/// </summary>
	void Awake()
	{
		PlayerSelection.OnChangePlayer += OnChangePlayer;
		easyMode = (PermanentItem) Inventory.GetItem("easyMode");
		willy = (PermanentItem) Inventory.GetItem("willy");
		
		inZoom = false;
		
		UIGameManager.Instance.OnFinishTweenParetalPopUp += OnFinishTweenParetalPopUp;
		parentalLinkButton.OnHoldBehaviour += OnHoldBehaviour;
		parentalLinkButton.OnWaitAllTime += OnWaitAllTimeOpenLink;
		moreGamesButton.OnHoldBehaviour += OnHoldBehaviour;
		moreGamesButton.OnWaitAllTime += OnWaitAllTimeMoreGames;
	}
	
	public override void Open ()
	{
		// Both bees are hidden first, so that only the one matching the selected player is shown
		// below.
		mayaAnim.gameObject.SetActiveRecursively(false);
		willyAnim.gameObject.SetActiveRecursively(false);
		
		base.Open();
		backPressed = false;
		
		UpdateOptionButtons();
		
		if(Profile.SeeStoryEnd){
			storyEndButton.SetActiveRecursively(true);
		}else{
			storyEndButton.SetActiveRecursively(false);
		}
		
		// The player button always starts on, whichever player is selected.
		playerButton.isOn = true;
		easyModeButton.isOn = Profile.EasyMode;
		fxButton.isOn = SoundFXManager.IsOn();
		musicButton.isOn = SoundMusicManager.IsOn();
		
		justChangedPlayer = false;
		
		if(PlayerSelection.PlayerSelected == PlayerSelection.Player.Maya)
		{
			bee = mayaAnim;
		}else{
			bee = willyAnim;
		}
		
		bee.gameObject.SetActiveRecursively(true);

		bee.Play("idle");
		
		// Only the sprite for the saved control mode is enabled. Any other mode leaves both
		// sprites as they were.
		switch(Profile.ControlMode)
		{
			case GameControlMode.AccelerometerMode:
				accelerometerButton.enabled = true;
				touchButton.enabled = false;
				break;
			case GameControlMode.TouchMode:
				touchButton.enabled = true;
				accelerometerButton.enabled = false;
				break;
		}
	}
	
	void OnDestroy()
	{
		PlayerSelection.OnChangePlayer -= OnChangePlayer;
		parentalLinkButton.OnHoldBehaviour -= OnHoldBehaviour;
		parentalLinkButton.OnWaitAllTime -= OnWaitAllTimeOpenLink;
		moreGamesButton.OnHoldBehaviour -= OnHoldBehaviour;
		moreGamesButton.OnWaitAllTime -= OnWaitAllTimeMoreGames;
	}
	
	void Update()
	{
		// The backPressed flag stops a second Escape key-up from calling Quit again before the
		// screen is reopened.
		if(Input.GetKeyUp(KeyCode.Escape) && !backPressed){
			backPressed = true;
			Quit();
		}
		//para pegar o menu no teclado
		else if( Input.GetKeyUp( KeyCode.Menu ) )
		{
			optionsTab.OnClick();
		}
	}
	
	/// <summary>
	/// Flips between the two control modes, updating GameManager, the saved Profile and the
	/// indicator sprites together. For example, from AccelerometerMode it switches to TouchMode and
	/// shows only touchButton. Any other mode is left unchanged.
	/// </summary>
	private void SwitchGameControlMode()
	{
		switch(GameManager.ControlMode)
		{
			case GameControlMode.AccelerometerMode:
				GameManager.SwitchControlMode(GameControlMode.TouchMode);
				Profile.ControlMode = GameControlMode.TouchMode;
				touchButton.enabled = true;
				accelerometerButton.enabled = false;
				break;
			case GameControlMode.TouchMode:
				GameManager.SwitchControlMode(GameControlMode.AccelerometerMode);
				Profile.ControlMode = GameControlMode.AccelerometerMode;
				accelerometerButton.enabled = true;
				touchButton.enabled = false;
				break;
		}
	}
	
	private void MoreGames()
	{
		Debug.Log("MoreGames");
		
		if(OnMoreGames != null)
		{
			
			Debug.Log("OnMoreGames();");
			OnMoreGames();
		}
	}
	
	private void Play()
	{
		// Starts the sprint animation and the game transition, then closes the menu.
		bee.CrossFade("sprint");
		GameCycle.InitTransition();
		
		Close();
	}
	
	private void Store()
	{
		if(OnStore != null)
		{
			OnStore();
		}
	}
	
	private void Missions()
	{
		if(OnMission != null)
		{
			OnMission();
		}
	}
	
	private void Quit()
	{
		Application.Quit();
	}
	
	/// <summary>
	/// Listeners receive musicButton.isOn, which is the button state and not a value read back from
	/// SoundMusicManager.
	/// </summary>
	private void ToggleMusic()
	{
		SoundMusicManager.ToggleOnOff();
		
		if(OnMusicStateChanged != null)
		{
			OnMusicStateChanged(musicButton.isOn);
		}
	}
	
	private void ToggleSound()
	{
		SoundFXManager.ToggleOnOff();
		
		if(OnSoundStateChanged != null)
		{
			OnSoundStateChanged(fxButton.isOn);
		}
	}
	
	private void TogglePlayer()
	{
		if(justChangedPlayer)
		{
			return;
		}
		
		PlayerSelection.PlayerSelected = PlayerSelection.PlayerSelected == PlayerSelection.Player.Maya ? PlayerSelection.Player.Willy : PlayerSelection.Player.Maya;
		justChangedPlayer = true;
		// The collider stays off until UnlockTogglePlayer runs 1.2 seconds later, so taps are
		// physically blocked as well as ignored by the flag.
		playerButton.GetComponent<Collider>().enabled = false;
		Invoke("UnlockTogglePlayer", 1.2f);
	}
	
	private void ToggleEasyMode()
	{
		Profile.EasyMode = !Profile.EasyMode;
	}
	
	private void ZoomCollectibles()
	{
		CameraZoomCollectibles.OnZoomClick();
		
		if(OnZoom != null)
		{
			OnZoom();
		}
	}
	
	/// <summary>
	/// Each tap replays interact and then queues a crossfade back to idle. The current bee's voice
	/// clip plays only after the previous clip's window, which lasts as long as the interact clip,
	/// has ended.
	/// </summary>
	private void BeeMenuClicked()
	{
		bee.Play("interact");
		bee.CrossFadeQueued("idle");
		UnityEngine.Debug.Log("TAP");
		if(!playingBeeMenuClickedSound)
		{
			playingBeeMenuClickedSound = true;
			if(bee == mayaAnim){
				SoundFXManager.Play("Maya_commemoration_English");
			}else{
				SoundFXManager.Play("Willy_commemoration_English");
			}
			Invoke("CanPlayBeeMenuClickedSound", bee.GetClip("interact").length);
		}
	}
	
	private void CanPlayBeeMenuClickedSound()
	{
		playingBeeMenuClickedSound = false;
	}
	
	private void OpenLink()
	{
		Application.OpenURL(linkURL);
	}
	
	/// <summary>
	/// Handles hold progress. A fraction of zero or less with openPopup true opens the popup,
	/// resets the fill and plays the open tween. With openPopup false it starts the close tween,
	/// but only if the popup was open. A positive fraction only updates the fill, so 0.5 fills half
	/// the wait bar. A tween is started only when the tween component is not already running.
	/// </summary>
	private void OnHoldBehaviour(GameObject button, float fraction, bool openPopup)
	{
		if(fraction <= 0)
		{
			if(openPopup == true)
			{
				waitingToClose = false;
				openedParentControlPopup = true;
				parentControlPopup.gameObject.SetActive(true);
				parentControlLabel.key = "parentalPopupDescBlocked";
				waitTimeSlider.fillAmount = 0;
				if(!parentControlPopup.enabled)
				{
					parentControlPopup.Play(true);
				}
			}
			else if(openedParentControlPopup == true)
			{
				waitingToClose = true;
				if(!parentControlPopup.enabled)
				{
					parentControlPopup.Play(false);
				}
			}
		}else{
			waitTimeSlider.fillAmount = fraction;
		}
	}
	
	/// <summary>
	/// Hides the popup at once, restoring its start scale and stopping the tween, then runs the
	/// store action. The open-link and more-games versions below do the same reset before their own
	/// action.
	/// </summary>
	private void OnWaitAllTimeStore(GameObject button)
	{
		waitingToClose = false;
		openedParentControlPopup = false;
		parentControlPopup.transform.localScale = parentControlPopup.from;
		parentControlPopup.enabled = false;
		parentControlPopup.gameObject.SetActive(false);
		this.Store();
	}
	
	private void OnWaitAllTimeOpenLink(GameObject button)
	{
		waitingToClose = false;
		openedParentControlPopup = false;
		parentControlPopup.transform.localScale = parentControlPopup.from;
		parentControlPopup.enabled = false;
		parentControlPopup.gameObject.SetActive(false);
		OpenLink();
	}
	
	private void OnWaitAllTimeMoreGames(GameObject button)
	{
		waitingToClose = false;
		openedParentControlPopup = false;
		parentControlPopup.transform.localScale = parentControlPopup.from;
		parentControlPopup.enabled = false;
		parentControlPopup.gameObject.SetActive(false);
		MoreGames();
	}
	
	private void OnFinishTweenParetalPopUp()
	{
		// the popup has to wait his animation to go out, after he will close
		if(waitingToClose)
		{
			openedParentControlPopup = false;
			waitingToClose = false;
			parentControlPopup.transform.localScale = parentControlPopup.from;
			parentControlPopup.enabled = false;
			parentControlPopup.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// The passed player is ignored. The bee plays its exit animation, and CallOnEvadeAnimationEnd
	/// swaps bees once that clip's length has passed.
	/// </summary>
	private void OnChangePlayer(PlayerSelection.Player _currentPlayer)
	{
		bee.CrossFade("evade_screen");
		Invoke("CallOnEvadeAnimationEnd", bee["evade_screen"].length);
	}
	
	private void CallOnEvadeAnimationEnd()
	{
		bee.gameObject.SetActiveRecursively(false);
		
		// Reads the selection when the timer fires, so the bee that enters is the one selected at
		// that moment.
		if(PlayerSelection.PlayerSelected == PlayerSelection.Player.Maya)
		{
			bee = mayaAnim;
		}else{
			bee = willyAnim;
		}
		
		bee.gameObject.SetActiveRecursively(true);
		bee.Play("enter_screen");
		bee.CrossFadeQueued("idle");
	}
	
	/// <summary>
	/// Hides the easy-mode and player buttons unless their items exist and are purchased. It never
	/// shows a button again.
	/// </summary>
	private void UpdateOptionButtons()
	{
		if(easyMode == null || !easyMode.Purchased)
		{
			easyModeButton.gameObject.SetActiveRecursively(false);
		}
		
		if(willy == null || !willy.Purchased)
		{
			playerButton.gameObject.SetActiveRecursively(false);
		}
	}
	
	
	private void UnlockTogglePlayer()
	{
		playerButton.GetComponent<Collider>().enabled = true;
		justChangedPlayer = false;
	}
}
