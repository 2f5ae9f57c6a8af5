/*
 * Pauses the player's forward motion while this component is enabled. Disabling it restores motion
 * along z at the raw `speed` field, without the character speed factor.
 */
using UnityEngine;

public class ChangeWorldMovement : MonoBehaviour {
	
	private Player player;
	private MovementMotor motor;
	
	private void Awake () {
		this.player = GameManager.Player;
		this.motor = this.player.Motor;
	}
	
	private void OnEnable () {
		this.motor.DeltaPosition = Vector3.zero;
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
	
	private void OnDisable () {
		this.motor.DeltaPosition = new Vector3(0, 0, this.motor.speed);
	}
}
