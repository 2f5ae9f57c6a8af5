/*
 * Keeps the chosen character in the one scene instance and exposes it statically. With no
 * instance, it reads Maya and ignores writes. The instance loads its value from `Profile` on
 * enable without an event. Later changes of value raise `OnChangePlayer`, which `FlyMovement` and
 * `MovementMotor` use to retune.
 */
using System;
using UnityEngine;

public class PlayerSelection : MonoBehaviour {
	
	public static event Action<Player> OnChangePlayer;
	
	public enum Player {
		Maya,
		Willy
	}

	private static PlayerSelection _instance;
	private static PlayerSelection Instance {
		get {
			if(_instance == null)
				_instance = (PlayerSelection)FindObjectOfType(typeof(PlayerSelection));
			
			return _instance;
		}
	}
	
	public static Player PlayerSelected {
		get {
			if(!Instance)
				return Player.Maya;
			return Instance.playerSelected;
		}
		set {
			// The event fires only when an instance exists and the value actually changes. Setting
			// the same character twice raises it once.
			if(Instance && Instance.playerSelected != value) {
				Instance.playerSelected = value;
				if(OnChangePlayer != null)
					OnChangePlayer(value);
			}
		}
	}
	
	private Player playerSelected;

	private void OnEnable () {
		this.playerSelected = Profile.SelectedPlayer;
	}
}
