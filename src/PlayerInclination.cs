/*
 * Makes flight visible by easing the player mesh and shadow sideways and tilting the mesh,
 * following `FlyMovement.Inclination` each frame. The game-init event enables it, and game load
 * restores the defaults and disables it again. Death, the start of a world change and the start of
 * a distance portal snap everything back to the defaults and zero the inclination. `ChangeState`
 * tracks whether the inclination is rising or falling.
 */
using UnityEngine;

/// <summary>
/// Tilts the player mesh and its shadow according to the movement inclination, for a better visualization of the flight.
/// </summary>
public class PlayerInclination : MonoBehaviour {
	
	private enum InclinationState {
		Stable,
		Increasing,
		Decreasing
	}
	
	public FlyMovement flyAI;
	public Transform playerMesh;
	public Transform shadowMesh;
	
	/// <summary>
	/// This is the sideways offset per unit of inclination. An inclination of 1 moves the mesh 0.9
	/// along x.
	/// </summary>
	private Vector3 maxPlayerPosition = new Vector3(0.9f, 0, 0);
	private Vector3 maxShadowPosition = new Vector3(0.9f, 0, 0);
	
	private float inclination;
	private float lastInclination;
	private Quaternion defaultPlayerRotation;
	private Vector3 defaultPlayerPosition;
	private Vector3 defaultShadowPosition;
	private float delta;
	private InclinationState currentState;
	
	private Health health;
	
	
	// Use this for initialization
	private void Awake () {
		this.defaultPlayerPosition = this.playerMesh.localPosition;
		this.defaultPlayerRotation = this.playerMesh.localRotation;
		this.defaultShadowPosition = this.shadowMesh.localPosition;
		// The easing rate is taken from the frame time once, in `Awake`, so the easing rate does
		// not adapt to later frame times. A 0.02 s frame gives 0.2, and positions then close 10%
		// of the remaining gap each frame.
		this.delta = Time.deltaTime * 10;
		GameCycle.OnGameLoaded += this.OnGameLoaded;
		GameCycle.OnGameInit += this.OnGameInit;
		// Subscribing here needs `GameManager`'s `Player`, its `Health` and `Ai` portal behaviour,
		// and `WorldsManager` to exist already.
		GameManager.Player.Health.OnDeath += this.OnDeath;
		GameManager.WorldsManager.OnWorldChangeBegin += this.OnWorldChangeBegin;
		GameManager.Player.Ai.portalBehaviour.OnDistancePortalMovementBegin += this.OnDistancePortalBegin;
		this.health = GameManager.Player.Health;
	}
	
	private void OnDestroy() {
		GameCycle.OnGameLoaded -= this.OnGameLoaded;
		GameCycle.OnGameInit -= this.OnGameInit;
		if(GameManager.Player != null) {
			GameManager.Player.Health.OnDeath -= this.OnDeath;
			GameManager.Player.Ai.portalBehaviour.OnDistancePortalMovementBegin -= this.OnDistancePortalBegin;
		}
		if(GameManager.WorldsManager != null) {
			GameManager.WorldsManager.OnWorldChangeBegin -= this.OnWorldChangeBegin;
		}
	}
	
	private void Start () {
		this.lastInclination = 0;
		this.currentState = InclinationState.Stable;
		this.playerMesh.localPosition = this.defaultPlayerPosition;
		this.shadowMesh.localPosition = this.defaultShadowPosition;
		this.playerMesh.localRotation = this.defaultPlayerRotation;
		// The component stays off until `OnGameInit` enables it.
		this.enabled = false;
	}
	
	private void Update () {
		// The `!` checks use Unity's object truth test, so destroyed references also stop the
		// update.
		if(this.health.Dead || GameCycle.paused || !this.flyAI || !this.playerMesh || !this.shadowMesh)
			return;
		this.inclination = this.flyAI.Inclination;
		
		// The target works out to default + 0.9 * inclination on x. For example, an inclination of
		// -1.5 aims 1.35 to the left of the default.
		this.playerMesh.localPosition = Vector3.Lerp(this.playerMesh.localPosition, (this.defaultPlayerPosition - this.maxPlayerPosition * -this.inclination), this.delta / 2);
		this.shadowMesh.localPosition = Vector3.Lerp(this.shadowMesh.localPosition, (this.defaultShadowPosition - this.maxShadowPosition * -this.inclination), this.delta / 2);
		this.ChangeState();
		this.playerMesh.localRotation = this.GetPlayerRotation();
		
	}
	
	/// <summary>
	/// Returns true when the direction was recomputed. `lastInclination` is updated on both paths.
	/// If the state is Increasing and the inclination goes from 0.2 to 0.3, the state is kept. A
	/// fall to 0.1 then switches it to Decreasing.
	/// </summary>
	private bool ChangeState() {
		if(this.IsSameState()) {
			this.lastInclination = this.inclination;
			return false;
		}
		
		if(this.lastInclination > this.inclination)
		{
			this.currentState = InclinationState.Decreasing;
		}
		else if (this.lastInclination < this.inclination)
		{
			this.currentState = InclinationState.Increasing;
		} else
			this.currentState = InclinationState.Stable;

		this.lastInclination = this.inclination;
		return true;
	}
	
	private bool IsSameState() {
		// A lateral change below `minStep` counts as no change in direction.
		if( Mathf.Abs(this.flyAI.DeltaInclination) < this.flyAI.minStep )
			return true;
		if( currentState == InclinationState.Increasing && this.inclination > lastInclination ) 
			return true;
		if(currentState == InclinationState.Decreasing && this.inclination < this.lastInclination )
			return true;
		return false;
	}
	
	// Get the rotation off the <see cref="Player"/> based on its current inclination.
	private Quaternion GetPlayerRotation() {

		float newInclination = inclination;
		// Each unit of inclination adds 6 degrees of yaw and -15 degrees of roll. Maya's limit of
		// 3 gives 18 and -45.
		Quaternion newRot = Quaternion.Euler(0, 6 * newInclination, 15 * -newInclination);
		
		return Quaternion.Lerp(this.playerMesh.localRotation, this.defaultPlayerRotation * newRot, this.delta);
	}
	
	private void RestorePlayerPosition() {
		playerMesh.localPosition = defaultPlayerPosition;
		shadowMesh.localPosition = defaultShadowPosition;
		playerMesh.localRotation = defaultPlayerRotation;
		// This goes through the setter, so in accelerometer mode a magnitude already within
		// `minStep` of zero is left unchanged.
		flyAI.Inclination = 0;
	}
	
	#region Events
	
	private void OnGameLoaded() {
		this.Start();
	}
	
	private void OnGameInit() {
		this.enabled = true;
	}
	
	private void OnDeath() {
		this.RestorePlayerPosition();
	}
	
	private void OnWorldChangeBegin(WorldsManager.Worlds _world) {
		this.RestorePlayerPosition();
	}
	
	private void OnDistancePortalBegin(float time) {
		RestorePlayerPosition();
	}
	
	#endregion
}
