/*
 * A timed screen offering consumable items. It uses the late lists when the player is dead and the
 * early lists otherwise. If no item can be offered, the screen closes at once. Otherwise it shows
 * the coin total, fills buttons, hides the other set and starts a coroutine that closes it after
 * time seconds. InstantClose stops that coroutine and closes now.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class UIEquipScreen : UIScreen
{
	public float time;
	public UILabel totalCoins;

	public List<string> earlyConsumableItemIds;
	public List<string> lateConsumableItemIds;
	public List<UIConsumableItemButtom> earlyConsumableItemButtons;
	public List<UIConsumableItemButtom> lateConsumableItemButtons;

	public override void Open()
	{
		List<string> currentConsumableItemIds = GameManager.Player.Health.Dead?lateConsumableItemIds:earlyConsumableItemIds;
		List<UIConsumableItemButtom> currentConsumableItemButtons = GameManager.Player.Health.Dead?lateConsumableItemButtons:earlyConsumableItemButtons;

		
		// Dry run: decides whether any button can be filled. It calls each button's Activate, so
		// buttons are already shown or hidden by this pass.
		bool activate = MustActivate(currentConsumableItemIds, currentConsumableItemButtons);

		if (!activate)
		{
			// The object is activated before Close.
			base.gameObject.active = true;
			Close();
			return;
		}

		base.Open();
		// The total adds coins in the wallet to honey collected this run.
		totalCoins.text = (Wallet.CurrentCoins + GameManager.Honey).ToString();

		Activate(currentConsumableItemIds, currentConsumableItemButtons);

		if (GameManager.Player.Health.Dead)
		{
			earlyConsumableItemButtons.ForEach(delegate(UIConsumableItemButtom c) {
				c.Hide();
			});
		}
		else
		{
			lateConsumableItemButtons.ForEach(delegate(UIConsumableItemButtom c) {
				c.Hide();
			});
		}

		StartCoroutine(CloseWindow(time));
	}

	public void InstantClose()
	{
		StopAllCoroutines();
		Close();
	}

	/// <summary>
	/// True only when the store reports BuySuccesfull; every other status counts as failure.
	/// </summary>
	public bool Buy(Item item)
	{
		Store.Status status = Store.BuyItem(item);
		return status == Store.Status.BuySuccesfull;
	}

	void OnApplicationPause(bool paused)
	{
		// Pauses only a live, running, unpaused game.
		if (!GameManager.Player.Health.Dead && GameCycle.playing && !GameCycle.paused)
		{
			GameCycle.PauseGame();
		}
	}

	private IEnumerator CloseWindow(float time)
	{
		yield return new WaitForSeconds(time);
		Close();
		yield break;
	}

	/// <summary>
	/// Fills buttons in order: a refused item leaves the same button for the next id, and a missing
	/// item is skipped. Returns true once any button accepts.
	/// </summary>
	private bool MustActivate(List<string> consumableItemIds, List<UIConsumableItemButtom> consumableItemButtons)
	{
		bool activate = false;	
		int indexButton = 0;
		for (int i = 0; i < consumableItemIds.Count; i++)
		{
			if (indexButton >= consumableItemButtons.Count)
			{
				break;
			}
			UIConsumableItemButtom button = consumableItemButtons[indexButton];
			ConsumableItem item = (ConsumableItem)Inventory.GetItem(consumableItemIds[i]);
			
			if (!item)
			{
				continue;
			}

			if (button.Activate(item))
			{
				indexButton++;
				activate = true;	
			}
		}
		return activate;
	}

	/// <summary>
	/// Same filling as MustActivate, but also hides buttons that receive no item. Example: ids a,
	/// b, c and two buttons; a is refused on button 0, b takes button 0 and c takes button 1.
	/// </summary>
	private void Activate(List<string> consumableItemIds, List<UIConsumableItemButtom> consumableItemButtons)
	{
		int buttonWithItems = 0;
		for (int i = 0; i < consumableItemIds.Count; i++)
		{
			if (buttonWithItems >= consumableItemButtons.Count)
			{
				break;
			}
			
			UIConsumableItemButtom button = consumableItemButtons[buttonWithItems];
			ConsumableItem item = (ConsumableItem)Inventory.GetItem(consumableItemIds[i]);
			if (!item)
			{
				button.Hide();
				continue;
			}

			if (button.Activate(item))
			{
				buttonWithItems++;
			}
		}
		// Hides every button past the last filled one.
		for (int j = buttonWithItems; j < consumableItemButtons.Count; j++)
		{
			consumableItemButtons[j].Hide();
		}
	}
}
