/*
 * Stops the player each time it is enabled by setting the motor velocity to zero. It does no
 * per-frame work.
 */
using UnityEngine;

public class IdleMovement : MonoBehaviour {
	
	public GameObject playerObject;
	
	private Player player;
	private MovementMotor motor;
	
	private void Awake () {
		player = GameManager.Player;
		motor = player.Motor;
	}
	
	private void OnEnable () {
		motor.DeltaPosition = Vector3.zero;
	}
}
