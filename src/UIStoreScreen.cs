using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Main class for the store, responsible for reacting to item selection, coins and buying (for the moment)
/// </summary>
public class UIStoreScreen : UIScreen {
	//Serializable fields
	public UILabel coinsLabel;
	public UITabBar tabBar;
	
	public List<UIStoreItem> storeItems;
	
	public TweenPosition headerTween;
	
	public List<UIStoreUpgradeItem> upgradeItems;
	
	public TweenScale parentControlPopup;
	public UIFilledSprite waitTimeSlider;
	public UILocalize parentControlLabel;
	private bool openedParentControlPopup = false;
	private bool waitingToClose = false;
	private float timeWaited;
	
	//We have to cache SelectedUpgradable, so we can update its parameters when the player buys the upgrade
	private UpgradableItem selectedItem;
	
	List<GameObject> items;
	
	//Timer for closing the parental control popup
	private float timeToWait = 2f;
	
	//Flag for prevent In-App double purchase
	private bool waitingForInApp;
	
	private bool backPressed;
	
	//************************
	// Overrides
	//************************
	void Awake() {
		items = storeItems.ConvertAll(i => i.gameObject);
		// Items must know the screen before any purchase, because Buy calls through it.
		storeItems.ForEach(i => i.StoreScreen = this);
		
		//Add Oncoins updated to Event System
		Wallet.OnCoinsUpdated += OnCoinsUpdated;
		// These are static events. Each handler added here is removed in OnDestroy, so a destroyed
		// screen is never called.
		InAppPurchase.OnPurchaseCompleted += OnPurchaseCompleted;
		InAppPurchase.OnPurchaseFailed += OnPurchaseFailed;
		InAppPurchase.OnPurchaseCancelled += OnPurchaseCancelled;
		Inventory.OnItemsUpdated += OnItemsUpdated;
		
		foreach(UIStoreItem item in storeItems) {
			item.OnHoldBehaviour += OnHoldBehaviour;
		}
		
	}
	
	void OnDestroy() {
		foreach(UIStoreItem item in storeItems) {
			if(item)
				item.OnHoldBehaviour -= OnHoldBehaviour;
		}
		
		Wallet.OnCoinsUpdated -= OnCoinsUpdated;
		InAppPurchase.OnPurchaseCompleted -= OnPurchaseCompleted;
		InAppPurchase.OnPurchaseFailed -= OnPurchaseFailed;
		InAppPurchase.OnPurchaseCancelled -= OnPurchaseCancelled;
		Inventory.OnItemsUpdated -= OnItemsUpdated;
	}
	
	void Start() {
		coinsLabel.text = Wallet.CurrentCoins+"";
		waitingForInApp = false;
	}
	
	void Update() {
		// backPressed stays set until Open, so repeated back presses close the screen only once.
		// Back is ignored while the popup is closing.
		if(!waitingToClose) {
			//Cache the back button pressing, so the player cant spam it
			if(Input.GetKeyUp(KeyCode.Escape) && !backPressed) {
				backPressed = true;
				Close();
			}
		}
		if(waitingToClose) {
			timeWaited += Time.deltaTime;
			// The blocked popup closes itself timeToWait (2) seconds after it opened.
			if(timeWaited >= timeToWait) {
				waitingToClose = false;
				timeWaited = 0;
				parentControlPopup.Toggle();
			}
		}
	}
	
	//************************
	// Public methods
	//************************
	public override void Open() {
		base.Open();
		tabBar.OpenTab("Extras");
		backPressed = false;
		SelectUpgradable((UpgradableItem)Inventory.GetItem("honeyMeter"));
		coinsLabel.text = Wallet.CurrentCoins+"";
	}
	
	/// <summary>
	/// Opens the upgrade tab
	/// </summary>
	public void OpenUpgrades() {
		// The header tween toggles only when switching into Upgrades, so repeated calls keep it in
		// step.
		if(tabBar.OpenedTab != "Upgrades") {
			headerTween.Toggle();
		}
		tabBar.OpenTab("Upgrades");
	}
	
	/// <summary>
	/// Called by other objects once they are selected
	/// </summary>
	public void UnselectAll() {
		foreach(GameObject go in items) {
			UIStoreEquippableItem eqp = go.GetComponent<UIStoreEquippableItem>();
			if(eqp) {
				eqp.Unselect();
			}
		}
	}
	
	/// <summary>
	/// This method is called in order to actually really buy the passed item
	/// </summary>
	/// <param name='itemToBuy'>
	/// Item to buy.
	/// </param>
	public void Buy(Item itemToBuy) {
		// While an in-app purchase is pending, every buy is ignored. The completed, failed and
		// cancelled handlers clear the flag.
		if(waitingForInApp)
			return;
		
		//On here, the itemToBuy.Price is already changed to the new value (since BuyUpgradable() is called after UIStoreUpgradeItem)
		Store.Status status = Store.BuyItem(itemToBuy);
		string popupText = string.Empty;
		
		//All is right, dont show any popup
		if(status == Store.Status.Success)
			return;
		if(status == Store.Status.WaitingForInApp) {
			waitingForInApp = true;
			return;
		}
		
		switch(status) {
			case Store.Status.NotEnoughCoins:
				popupText = Localization.instance.Get("storeNotEnoughCoins");
				// The popup shows the shortfall: a price of "150" with 100 coins gives 50. Price
				// must parse as an integer here.
				popupText = popupText.Replace("#value", (int.Parse(itemToBuy.Price) - Wallet.CurrentCoins)+"");
				break;
			case Store.Status.UpgradeAtMaxLevel:
				popupText = Localization.instance.Get("storeUpgradeAtMaxLevel");
				break;
			case Store.Status.Error:
				popupText = Localization.instance.Get("storeError");
				break;
		}
		
		UIPopup.ShowPopup(Localization.instance.Get("storeWarning"), popupText, false, null);
	}
	
	/// <summary>
	/// Called when the player selects a different item
	/// </summary>
	/// <param name='selected'>
	/// Selected upgradable item.
	/// </param>
	public void SelectUpgradable(UpgradableItem selected) {
		// Kept so OnItemsUpdated can reselect it after a purchase.
		selectedItem = selected;
		
		foreach(UIStoreUpgradeItem item in upgradeItems) {
			// Only the selected upgrade's board is visible. All others are hidden and unselected.
			if(item.UpgradableItem == selected) {
				item.board.SetActiveRecursively(true);
				item.ResetItem();
				continue;
			}
			//Else
			item.board.SetActiveRecursively(false);
			item.UnselectItem();
		}
		
		
	}
	
	/// <summary>
	/// Calls the buy method for the currently selected item
	/// </summary>
	public void BuyUpgradable() {
		Debug.Log("[UIStoreScreen] BuyUpgradable");
		if(selectedItem == null)
			return;
		Buy(selectedItem);
	}
	
	private void OnHoldBehaviour(float fraction, bool openPopup) {
		// A negative fraction shows the blocked text, and waitingToClose closes the popup
		// automatically.
		if(fraction<0f) {
			//Popup screen
			parentControlLabel.key = "parentalPopupDescBlocked";
			parentControlLabel.Localize();
			parentControlPopup.Toggle();
			waitingToClose = true;
			waitTimeSlider.fillAmount = 0;
			return;
		}
		// Toggle flips the tween, so openedParentControlPopup keeps opens and closes paired.
		// Repeated calls with the same flag do not invert it.
		if(!openedParentControlPopup && openPopup) {
			parentControlLabel.key = "parentalPopupDescAccepted";
			parentControlLabel.Localize();
			openedParentControlPopup = true;
			parentControlPopup.Toggle();
		}
		else if(openedParentControlPopup && !openPopup) {
			openedParentControlPopup = false;
			parentControlPopup.Toggle();
		}
		waitTimeSlider.fillAmount = fraction;
	}
	
	//************************
	// Enet System listeners
	//************************
	private void OnCoinsUpdated(int amount) {
		coinsLabel.text = amount+"";
	}
	
	private void OnPurchaseCompleted(InAppItem item) {
		waitingForInApp = false;
		
		UIPopup.ShowPopup(Localization.instance.Get("storeSuccess"), Localization.instance.Get("storePurchaseCompleted"), false, () => {
			// For these two items, a second popup is shown from the first popup's callback.
			if(item.Parent.ID == "thekla" || item.Parent.ID == "fourPack") {
				UIPopup.ShowPopup("theklaPurchasedTitle", "theklaPurchasedDesc", true, null);		
			}
		});
	}
	
	private void OnPurchaseFailed(string error) {
		waitingForInApp = false;
		
		UIPopup.ShowPopup(Localization.instance.Get("storeWarning"), Localization.instance.Get("storePurchaseFailed"), false, null);
	}
	
	private void OnPurchaseCancelled(string error) {
		waitingForInApp = false;
		
		UIPopup.ShowPopup(Localization.instance.Get("storeWarning"), Localization.instance.Get("storePurchaseCancelled"), false, null);
	}
	
	private void OnItemsUpdated() {
		foreach(UIStoreItem item in storeItems) {
			item.UpdateItem();
		}
		
		// Labels refresh even while hidden, but the upgrade board is reselected only while the
		// screen is active.
		if(!this.gameObject.active)
			return;
		
		SelectUpgradable(selectedItem);
	}
}
