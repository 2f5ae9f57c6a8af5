/*
 * Shows end-of-run results. Open adds the run's honey to the wallet, builds count-up animations
 * for distance, best distance, coins and collectible, and starts them half a second apart. Update
 * waits until every animation reports Done, then swaps the skip buttons for the action buttons and
 * may show the rose or shopping tutorial. The animated flag, cleared by OnGameInit, makes a second
 * Open in the same game skip the animations and only refresh the coin total. The Facebook, Twitter
 * and leaderboard buttons are hold-to-confirm parental buttons: holding one fills a popup, and
 * finishing the wait closes the popup and runs the action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class UIResultScreen : UIScreen 
{
	public event System.Action OnStore;
		
	public UILabelAnimation distance;
	public UINewRecordAnimation bestDistance;
	public UILabelAnimation totalCoins;
	public UICollectibleAnimation collectible;
		
	/// <summary>
	/// Hidden while the animations play and shown once they are all Done.
	/// </summary>
	public List<GameObject> buttons;
	/// <summary>
	/// Visible only while the result animations are playing.
	/// </summary>
	public List<GameObject> skipButtons;
	public GameObject willyBackground;
	public List<GameObject> lotOfHoney;
	public List<GameObject> foundRose;
	public List<GameObject> persistentRose;
	public List<GameObject> reminder;
	public GameObject tutorial;
	public GameObject tutorialLabels;
	
	public TweenScale parentControlPopup;
	public UIFilledSprite waitTimeSlider;
	public UILocalize parentControlLabel;
	
	public UIShopParentalControlButton parentalButtonFacebook;
	public UIShopParentalControlButton parentalButtonTwitter;
	public UIShopParentalControlButton parentalButtonLeaderboard;
	/// <summary>
	/// The parental button that owns the popup. While it is set, hold and wait events from the
	/// other buttons are ignored. It is cleared by Open, by a finished wait and by a completed
	/// close tween.
	/// </summary>
	private UIShopParentalControlButton currentParentalButton;
	
	private bool openedParentControlPopup = false;
	/// <summary>
	/// Marks a close tween in progress, so OnFinishTweenParetalPopUp knows to hide the popup when
	/// the tween ends.
	/// </summary>
	private bool waitingToClose = false;
	
	private List<IUIAnimation> animations;	
	/// <summary>
	/// True once this game's result animations have finished; OnGameInit sets it back to false.
	/// </summary>
	private bool animated;
	private Player player;
	private bool backPressed;
	
	void Awake()
	{
		animated = false;
		player = GameManager.Player;
		GameCycle.OnGameInit += OnGameInit;	
		
		UIGameManager.Instance.OnFinishTweenParetalPopUp += OnFinishTweenParetalPopUp;
		parentalButtonFacebook.OnHoldBehaviour += OnHoldBehaviour;
		parentalButtonFacebook.OnWaitAllTime += OnWaitAllTimeFacebook;
		parentalButtonTwitter.OnHoldBehaviour += OnHoldBehaviour;
		parentalButtonTwitter.OnWaitAllTime += OnWaitAllTimeTwitter;
		parentalButtonLeaderboard.OnHoldBehaviour += OnHoldBehaviour;
		parentalButtonLeaderboard.OnWaitAllTime += OnWaitAllTimeLeaderboard;
	}	
	
	void Update()
	{	
		// The counter sound keeps playing while the distance label is still counting up.
		if(distance.Done)
		{
			SoundFXManager.Stop("counter");
		}
		else 
		{
			SoundFXManager.Play("counter");
		}
				
		if(Input.GetKeyUp(KeyCode.Escape) && !backPressed) 
		{
			backPressed = true;
			Quit();
		}
		
		// The animated latch makes this block run on only the first frame where every animation is
		// Done.
		if (animations.All(a => a.Done) && !animated)
		{	
			foreach(GameObject go in skipButtons)
			{									
				go.SetActiveRecursively(false);
			}
			
			ActivateAllButtons();
			
			animated = true;
			
			// The rose tutorial comes before the shopping tip. It needs the PickUpRose flag and a
			// collectible other than -1. Clearing PickUpRose means it shows only once.
			if(Profile.PickUpRose && Profile.CurrentCollectible != -1)
			{				
				tutorialLabels.SetActive(true);
				tutorial.gameObject.SetActive(true);
				Profile.PickUpRose = false;
				
				foreach(GameObject go in reminder)
				{						
					go.gameObject.SetActive(false);
				}
				
				foreach(GameObject go in lotOfHoney)
				{	
					go.gameObject.SetActive(false);
				}
				
				foreach(GameObject go in foundRose)
				{	
					go.gameObject.SetActive(true);
				}				
				
				foreach(GameObject go in persistentRose)
				{	
					go.gameObject.SetActive(true);
				}				
			}
			else if(!Profile.ShoppingTip && Wallet.CurrentCoins >= 60)
			{
				// Shopping tip, shown when no rose tutorial applies, the tip was never dismissed
				// and the wallet holds at least 60 coins (75 coins shows it, 59 does not).
				tutorialLabels.SetActive(true);
				tutorial.gameObject.SetActive(true);
				
				foreach(GameObject go in reminder)
				{						
					go.gameObject.SetActive(false);
				}
				
				foreach(GameObject go in foundRose)
				{	
					go.gameObject.SetActive(false);
				}				
				
				foreach(GameObject go in persistentRose)
				{	
					go.gameObject.SetActive(false);
				}				
				
				foreach(GameObject go in lotOfHoney)
				{	
					go.gameObject.SetActive(true);
				}
			}
		}		
	}
	
	private void ActivateAllButtons()
	{
		foreach(GameObject go in buttons)
		{
			// The leaderboard button is skipped here, so it keeps the state Open left it.
			if(go == parentalButtonLeaderboard.gameObject)
			{
				continue;
			}
			
			go.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// Removes the handlers added in Awake, so the events no longer hold references to this
	/// destroyed screen.
	/// </summary>
	void OnDestroy()
	{
		GameCycle.OnGameInit -= OnGameInit;
		
		UIGameManager.Instance.OnFinishTweenParetalPopUp -= OnFinishTweenParetalPopUp;
		parentalButtonFacebook.OnHoldBehaviour -= OnHoldBehaviour;
		parentalButtonFacebook.OnWaitAllTime -= OnWaitAllTimeFacebook;
		parentalButtonTwitter.OnHoldBehaviour -= OnHoldBehaviour;
		parentalButtonTwitter.OnWaitAllTime -= OnWaitAllTimeTwitter;
		parentalButtonLeaderboard.OnHoldBehaviour -= OnHoldBehaviour;
		parentalButtonLeaderboard.OnWaitAllTime -= OnWaitAllTimeLeaderboard;
	}
		
	public override void Open ()
	{		
		currentParentalButton = null;
		
		base.Open ();		
		collectible.HideIcons();	
		backPressed = false;
		if(Profile.SelectedPlayer == PlayerSelection.Player.Maya)
		{
			willyBackground.active = false;	
		}
		
		// Reopened after the animations finished: show the final collectible icon and the coin
		// total without animating.
		if(animated)
		{			
			collectible.SetIcon();
			
			foreach(GameObject go in skipButtons)
			{									
				go.SetActiveRecursively(false);
			}
			
			totalCoins.UpdateWithoutAnimation(Wallet.CurrentCoins, string.Empty);
			return;
		}
		
		foreach(GameObject go in skipButtons)
		{									
			go.SetActiveRecursively(true);
		}
		
		foreach(GameObject go in buttons)
		{									
			go.SetActiveRecursively(false);
		}
		
		// Restores normal time so that WaitForSeconds in Animate, which uses scaled time, can
		// advance.
		Time.timeScale = 1.0f;
		animations = new List<IUIAnimation>();
		animations.Add(distance.Update(0, player.DistanceMonitor.Distance, " m"));		
		
		// A new record animates from the old best to this run. Otherwise the label just shows
		// Profile.BestRun.
		if(player.DistanceMonitor.Distance >= GameManager.BestRun)
		{			
            animations.Add(bestDistance.Update(GameManager.BestRun, player.DistanceMonitor.Distance));
		}
		else
		{
			bestDistance.SetLabels(Profile.BestRun.ToString());
		}
		
		// Honey is added first, so the total counts up from the old balance: a wallet of 100 with
		// 30 honey becomes 130 and animates from 100 to 130.
		Wallet.AddCoins(GameManager.Honey);
		animations.Add(totalCoins.Update(Wallet.CurrentCoins - GameManager.Honey, Wallet.CurrentCoins, string.Empty));		
		animations.Add(collectible.Update(GameManager.CollectiblesManager.CollectedCollectible));
		
		StartCoroutine(Animate());
	}
		
	private void Facebook()
	{
		Social.Show("FacebookOnResults");
	}
	
	private void Rank()
	{
		Leaderboard.Open("leaderboard_leaderboard_maya");
	}
	
	private void Twitter()
	{
		Social.Show("TwitterOnResults");
	}
		
	private void Quit()
	{
		GameCycle.CallMenu();
	}
	
	private void Restart()
	{
		// Ocultar restart y quit
		// Mostrar popup de par aelegir controles
		UIGameManager.Instance.OpenUIControlModePopUp();
		Close();
	}
	
	private void Upgrades()
	{
		DisableTip();
		if(OnStore != null)
		{
			OnStore();
		}
	}
	
	private void Skip()
	{
		// Stops Animate's staggering so no more animations start, then jumps each one to its end.
		StopAllCoroutines();
		
		foreach(IUIAnimation animation in animations)
		{
			animation.Skip();
		}
	}
	
	private void SkipTip()
	{
		DisableTip();
	}
	
	void OnGameInit()
	{		
		animated = false;
		collectible.Reset();	
	}
	
	void DisableTip()
	{
		// The tip is stored as dismissed only once; later calls do nothing.
		if(!Profile.ShoppingTip)
		{
			Profile.ShoppingTip = true;
			foreach(GameObject go in lotOfHoney)
			{	
				go.gameObject.SetActive(false);
			}
		}
	}
	
	IEnumerator Animate()
	{		
		foreach(var animation in animations)
		{
			StartCoroutine(animation.Animate());
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	/// <summary>
	/// A fraction of zero or less with openPopup claims ownership and shows the popup with an empty
	/// slider. Without openPopup it starts the close tween if the popup is open. A positive
	/// fraction fills the slider, so 0.5 shows it half full. Tweens are played only when the tween
	/// is not already running.
	/// </summary>
	private void OnHoldBehaviour(GameObject button, float fraction, bool openPopup)
	{
		if( currentParentalButton != null && currentParentalButton != button.GetComponent<UIShopParentalControlButton>())
		{
			return;
		}
		
		if(currentParentalButton == null && openPopup)
		{
			currentParentalButton = button.GetComponent<UIShopParentalControlButton>();
		}
		
		if(fraction <= 0)
		{
			if(openPopup)
			{
				waitingToClose = false;
				openedParentControlPopup = true;
				
				parentControlPopup.gameObject.SetActive(true);
				parentControlLabel.key = "parentalPopupDescBlocked";
				
				waitTimeSlider.fillAmount = 0.0f;
				
				if(!parentControlPopup.enabled)
				{					
					parentControlPopup.Play(true);
				}
			}			
			// No fue suficiente el tiempo o no se abrio el popup, asi que puede cerrarse
			else if(openedParentControlPopup)
			{
				waitingToClose = true;				
				if(!parentControlPopup.enabled)
				{					
					parentControlPopup.Play(false);
				}
			}
						
		}
		else
		{
			waitTimeSlider.fillAmount = fraction;
		}
	}
	
	void OnWaitAllTimeUpgrades(GameObject button)
	{
		if( currentParentalButton != null && currentParentalButton != button.GetComponent<UIShopParentalControlButton>())
		{
			return;
		}
		
		OnWaitAllTimeCommon();
		Upgrades();
	}
	
	void OnWaitAllTimeFacebook(GameObject button)
	{
		if( currentParentalButton != null && currentParentalButton != button.GetComponent<UIShopParentalControlButton>())
		{
			return;
		}
		
		OnWaitAllTimeCommon();		
		Facebook();
	}
	
	void OnWaitAllTimeTwitter(GameObject button)
	{
		if( currentParentalButton != null && currentParentalButton != button.GetComponent<UIShopParentalControlButton>())
		{
			return;
		}
		
		OnWaitAllTimeCommon();
		Twitter();
	}
	
	void OnWaitAllTimeLeaderboard(GameObject button)
	{
		if( currentParentalButton != null && currentParentalButton != button.GetComponent<UIShopParentalControlButton>())
		{
			return;
		}
		
		OnWaitAllTimeCommon();
		Rank();
	}
	
	/// <summary>
	/// Hides the popup at once, without a tween, and resets its scale to the tween's start value so
	/// the next Play(true) opens it from that size.
	/// </summary>
	void OnWaitAllTimeCommon()
	{
		waitingToClose = false;
		openedParentControlPopup = false;
		parentControlPopup.transform.localScale = parentControlPopup.from;
		parentControlPopup.enabled = false;	
		parentControlPopup.gameObject.SetActive(false);
		currentParentalButton = null;
	}
	
	/// <summary>
	/// Replaces the found-rose objects with the reminder objects.
	/// </summary>
	void NextFlowersMissions()
	{
		foreach(GameObject go in foundRose)
		{
			go.gameObject.SetActive(false);
		}
		
		foreach(GameObject go in reminder)
		{						
			go.gameObject.SetActive(true);
		}		
	}
	
	private void CloseTutorialWindow()
	{
		tutorial.gameObject.SetActive(false);		
	}
	
	/// <summary>
	/// The end of an opening tween leaves the popup shown; only a requested close hides it and
	/// releases the owning button.
	/// </summary>
	private void OnFinishTweenParetalPopUp()
	{
		if(waitingToClose)
		{
			openedParentControlPopup = false;
			waitingToClose = false;
			parentControlPopup.transform.localScale = parentControlPopup.from;
			parentControlPopup.enabled = false;		
			parentControlPopup.gameObject.SetActive(false);	
			currentParentalButton = null;	
		}
	}
}
