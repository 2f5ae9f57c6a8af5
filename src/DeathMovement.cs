/*
 * Brings the player to rest on death and reports the death to the game cycle. `Update` eases the
 * motor velocity from `boostVector` down to zero over `timeToStop` seconds. Each disable of the
 * component triggers the report in `OnDisable`.
 */
using UnityEngine;

public class DeathMovement : MonoBehaviour {
	
	private Player player;
	private MovementMotor motor;
	
	public float[] distance;
	public float timeToStop = 3f;
	
	private float startTime;
	private float speed;
	
	private Vector3 boostVector = Vector3.zero;
	
	
	private void Awake () {
		player = GameManager.Player;
		motor = player.Motor;
	}
	
	void OnEnable () {
		this.enabled = false;
		motor.DeltaPosition = Vector3.zero;
		this.startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		// This is the fraction of `timeToStop` that has passed since enabling. For example, 1.5 s
		// into a 3 s stop gives 0.5, so the velocity is halfway to zero.
		float moveTime = (Time.time - startTime) / timeToStop;
		motor.DeltaPosition = Vector3.Lerp(boostVector, Vector3.zero, moveTime);
		// After the whole stop time, the velocity is pinned at exactly zero and the component
		// disables itself, which runs `OnDisable` and the death report.
		if(moveTime >= 1) { 
			motor.DeltaPosition = Vector3.zero;
			this.enabled = false;
			return;
		}
	}
	
	void OnDisable () {
		GameCycle.PlayerDeath();
	}
}
