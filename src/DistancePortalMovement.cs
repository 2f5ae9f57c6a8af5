using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// responsible for moving the player quickly for a determined distance.
/// </summary>
public class DistancePortalMovement : MonoBehaviour {
	
	/// <summary>
	/// Receives dashTime in seconds.
	/// </summary>
	public event Action<float> OnDistancePortalMovementBegin;
	public event Action OnDistancePortalMovementEnd;
	
	private Player player;
	private MovementMotor motor;
	private DistanceMonitor distanceMonitor;
	
	/// <summary>
	/// Gets or sets the distance to be traveled
	/// </summary>
	/// <value>The distance.</value>
	public int Distance {
		get { return this.distance; }
		set { this.distance = value; }
	}
	private int distance;

	
	/// <summary>
	/// Timer of travel at high speed.
	/// </summary>
	public float dashTime = 2.50f;
	
	/// <summary>
	/// The fake velocity.
	/// </summary>
	private float fakeVelocity;
	
	private float currentDistance;
	private int previousDistanceSum;

	private Vector3 velocity; // player velocity

	private int initialDistance;

	private void Awake() {
		this.player = GameManager.Player;
		this.motor = this.player.Motor;
		this.distanceMonitor = this.player.DistanceMonitor;
	}

	/// <summary>
	/// Toggles the effect of the faster travel component to the player.
	/// </summary>
	private void OnEnable () {
		print("portal Behavior enabled");
		this.previousDistanceSum = this.distanceMonitor.PortalDistanceSum;
		this.currentDistance = 0f;
		// Distance credited per second so the full Distance accrues over dashTime, for example 100
		// over 2.5 s is 40 per second.
		this.fakeVelocity = this.Distance / this.dashTime;
		this.velocity = Vector3.zero;
		// The dash moves at five times the current speed, independent of fakeVelocity.
		this.velocity.z = this.motor.Speed * 5;
		this.motor.DeltaPosition = this.velocity;
		
		this.distanceMonitor.OnDistanceUpdated += this.OnDistanceUpdated;
		// Taken after subscribing; the dash ends once the monitor reports Distance units beyond
		// this value.
		this.initialDistance = this.distanceMonitor.Distance;
		
		if(this.OnDistancePortalMovementBegin != null)
			this.OnDistancePortalMovementBegin(this.dashTime);
	}
	
	private void Update() {
		// The truncated accrued distance is added to the sum saved when the dash started, so
		// repeated dashes accumulate.
		this.currentDistance += this.fakeVelocity * Time.deltaTime;
		this.distanceMonitor.PortalDistanceSum = this.previousDistanceSum + (int)this.currentDistance;
	}
	
	/// <summary>
	/// Turns off the faster motion component to the player.
	/// </summary>
	private void OnDisable () {
		this.distanceMonitor.OnDistanceUpdated -= this.OnDistanceUpdated;
		// Uses the speed field, not Speed, so the player factor is dropped until the next steering
		// update.
		this.motor.DeltaPosition = new Vector3(0, 0, this.motor.speed);

		print("Call OnDistancePortalMovementEnd");
		if(this.OnDistancePortalMovementEnd != null)
			this.OnDistancePortalMovementEnd();
	}

	/// <summary>
	/// Handler to DistanceMonitor OnDistanceUpdated To known when distance is done.
	/// </summary>
	/// <param name="currentDistance">Current distance.</param>
	private void OnDistanceUpdated(int currentDistance) {
		// Fires only once the monitor reaches the target distance, so the dash length depends on
		// the monitor's updates.
		if( (currentDistance - this.initialDistance) >= this.Distance ) {
			this.player.Ai.DisableDistancePortal();
		}
	}



	private IEnumerator TimeOfDash(float _time) {
		yield return new WaitForSeconds(_time);
		this.player.Ai.DisableDistancePortal();
	}
	
	
}
