using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// UI item that manage a Item object (consumables, equippables, impermanents, permanents)
/// </summary>
public class UIStoreItem : MonoBehaviour {
	//Serializable fields
	public string id;
	public UILabel titleLabel;
	public UILabel descriptionLabel;
	public UISprite sprite;
	public UILabel priceLabel;
	public List<GameObject> objectsToMakeUnbuyable;
	public List<GameObject> activeObjectsWhenUnbuyable;
	public bool holdButtonBehaviour = false;
	
	//Cache
	protected UIStoreScreen _store;
	protected Item item;
	
	//Hold time
	public float timeToHold = 2;
	public float timeToWait = 1;
	protected Vector2 startTouchPos;
	protected float deltaTime;
	protected bool holding;
	protected bool dragging;
	protected bool waiting;
	protected bool popUpControll;
	
	public event Action<float, bool> OnHoldBehaviour;
	
	/// <summary>
	/// Sets the item and updates the labels and sprite for it
	/// </summary>
	public virtual Item Item {
		get {
			return this.item;
		}
		set {
			// A null item is ignored, so the previous item and its labels stay as they are.
			if(value == null) {
				return;
			}
			item = value;
			titleLabel.text = GetLocalization(item.Title);
			descriptionLabel.text = GetLocalization(item.Description);
			priceLabel.text = item.Price;
			if(sprite) {
				sprite.spriteName = item.SpriteName;
			}
		}
	}
	
	/// <summary>
	/// Getter and Setter for the store where this item should be
	/// </summary>
	public UIStoreScreen StoreScreen {
		set {
			this._store = value;
		}
		get {
			return this._store;
		}
	}
	
	
	protected virtual void Awake() {
		Item = Inventory.GetItem(id);
	}
	
	protected virtual void OnEnable() {
		
	}
	
	protected virtual void OnPress(bool pressed) {
		if(pressed) {
			startTouchPos = Input.mousePosition;
			deltaTime = 0;
			// A hold starts only when no drag is in progress. The release then clears dragging, so
			// the next press can hold.
			if(holdButtonBehaviour && !dragging) {
				holding = true;
			}
		}
		else {
			holding = false;
			
			// popUpControll stays set only if the press ends before timeToWait. A short tap then
			// opens the parental popup instead of buying, and a later release closes it.
			if(popUpControll) {
				OpenParentControll();
			}
			else {
				CloseParentControll();
			}
			
			if(holdButtonBehaviour && dragging) {
				//holdButtonBehaviour, reset dragging and wait!
				dragging = false;
			}
		}
	}
	
	/// <summary>
	/// Once the hold has passed timeToWait, waiting is set and a drag no longer cancels the hold.
	/// </summary>
	protected void OnDrag() {
		popUpControll = false;
		//Check if we are not on the selection limbo (> timeToWait)
		if(!waiting)
			dragging = true;
	}
	
	protected void OpenParentControll() {
		popUpControll = false;
		if(OnHoldBehaviour != null)
			OnHoldBehaviour(0f, true);
		// The popup opened by a short tap closes itself after one second.
		Invoke("CloseParentControll", 1f);
	}
	
	protected void CloseParentControll() {
		if(OnHoldBehaviour != null)
			OnHoldBehaviour(0f, false);
	}
	
	protected void Update() {
		// deltaTime grows every frame, but OnPress resets it on each press.
		deltaTime += Time.deltaTime;
		
		if(dragging || !holding)
			return;

		// Buying needs an unbroken hold of timeToHold seconds.
		if(deltaTime >= timeToHold) {
			waiting = false;
			holding = false;
			
			CloseParentControll();
			
			deltaTime = 0;
			BuyItem();
		}
		else if(deltaTime >= timeToWait) {
			// Between timeToWait and timeToHold the progress fraction is reported. For example,
			// timeToHold 2 and timeToWait 1 at 1.5 seconds gives 0.5. timeToHold must exceed
			// timeToWait.
			waiting = true;
			popUpControll = false;
			//Make them wait more time 
			if(OnHoldBehaviour != null)
				OnHoldBehaviour((deltaTime - timeToWait)/(timeToHold - timeToWait), holding);
		}
		else {
			popUpControll = true;
		}
	}
	
	/// <summary>
	/// Method to unify the behaviour, so that we can change the behaviour in a specific subclass
	/// </summary>
	public virtual void BuyItem() {
		//We should just buy
		Buy();
	}
	
	/// <summary>
	/// Updates the item (this is important e.g. when the player buys it on the UIStoreScreen, 
	/// so the corresponding UIStoreUpgradeItem should update itself)
	/// </summary>
	public void UpdateItem() {
		// Reassigning runs the setter again, which refreshes the labels and the purchased state.
		this.Item = this.Item;
	}
	
	protected virtual void Buy() {
		// _store must be set through StoreScreen first. UIStoreScreen.Awake does this for the
		// items in its storeItems list.
		if(item != null) 
			_store.Buy(item);
	}
	
	protected virtual void MakeUnbuyable() {
		foreach(GameObject go in objectsToMakeUnbuyable) {
			go.SetActiveRecursively(false);
		}
		// Purchased markers are switched on only while this object is active. The permanent item
		// classes reapply them in OnEnable.
		if(!gameObject.active) {
			return;
		}
		foreach(GameObject go in activeObjectsWhenUnbuyable) {
			go.SetActiveRecursively(true);
		}
	}
	
	protected string GetLocalization(string key) {
		return Localization.instance.Get(key);
	}
}
