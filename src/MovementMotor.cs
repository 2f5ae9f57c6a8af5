/*
 * Moves the player's rigidbody. Movement components write `DeltaPosition`, which goes straight
 * into the rigidbody velocity and raises `OnTurning` for any nonzero x. The speed comes from the
 * per-level settings of the normal or easy-mode config and is multiplied by a character factor.
 * Game-cycle events reload that speed, and reset events return the body to its starting local
 * position.
 */
using System;
using UnityEngine;

public class MovementMotor : MonoBehaviour {
	
	public event Action<float> OnTurning;
	
	[System.Serializable]
	public class Config : ConfigTemplate<Settings> {}

	[System.Serializable]
	public class Settings {
		public float speed = 4;
	}
	
	public Config config;
	public Config configEasyMode;
	
	public float speed;
	
	/// <summary>
	/// The getter returns the factored speed, while the setter stores the raw value. With speed 4
	/// and Willy's factor 1.15, the getter reads 4.6. Writing a read value back applies the factor
	/// twice.
	/// </summary>
	public float Speed {
		get {
			return this.speed * this.factor;
		}
		set {
			this.speed = value;
		}
	}
	
	public Vector3 Position {
		get {
			return this.rigidbody.position;
		}
	}

	// The current global velocity of the rigidbody.
	public Vector3 Velocity {
		get {
			return this.rigidbody.velocity;
		}
	}
	
	/// <summary>
	/// The setter writes `rigidbody.velocity` directly, so the body keeps this velocity until the
	/// next assignment. `OnTurning` is skipped when x is zero.
	/// </summary>
	public Vector3 DeltaPosition {
		get { 
			return this.deltaPosition; 
		}
		
		set { 
			this.deltaPosition = value;
			this.rigidbody.velocity = this.deltaPosition;
			if(this.deltaPosition.x != 0 && this.OnTurning != null)
				this.OnTurning(this.deltaPosition.x);
		}
	}
	private Vector3 deltaPosition;
	
	private Vector3 startPosition;
	
	/// <summary>
	/// This factor is 0 until `Start` runs, so `Speed` reads 0 before then.
	/// </summary>
	private float factor;
	
	protected Transform _cachedTransform;
	public Transform cachedTransform {
		get {
			if( this._cachedTransform == null ) {
				this._cachedTransform = this.transform;
			}
			return this._cachedTransform; 
		}
	}
	
	protected CapsuleCollider _col;
	public CapsuleCollider col {
		get {
			if( this._col == null )
			{
				// If the collider is not a `CapsuleCollider`, the cast gives null, and the lookup
				// is retried on each access.
				this._col = this.collider as CapsuleCollider;
			}
			return this._col;
		}
	}
	
	private void Awake () {
		LevelManager.OnLevelUpdated += this.OnLevelUpdated;
		GameCycle.OnGameLoaded += this.ResetPlayer;
		GameCycle.OnGameInit += this.OnGameInit;
		GameCycle.OnMenuCalled += this.ResetPlayer;
		PlayerSelection.OnChangePlayer += this.OnChangePlayer;
		// The position is captured once in `Awake` so that every later `Start` or reset returns to
		// the same spot.
		this.startPosition = this.cachedTransform.localPosition;
	}
	
	private void OnDestroy () {
		LevelManager.OnLevelUpdated -= this.OnLevelUpdated;
		GameCycle.OnGameLoaded -= this.ResetPlayer;
		GameCycle.OnGameInit -= this.OnGameInit;
		GameCycle.OnMenuCalled -= this.ResetPlayer;
		PlayerSelection.OnChangePlayer -= this.OnChangePlayer;
	}
	
	/// <summary>
	/// This is also run by `ResetPlayer`. It assigns the `deltaPosition` field instead of the
	/// property, so the rigidbody velocity and `OnTurning` are left untouched.
	/// </summary>
	private void Start () {
		if(Profile.EasyMode) {
			this.speed = this.configEasyMode.GetSettings(Level.Easy).speed;
		} else
			this.speed = this.config.GetSettings(Level.Easy).speed;

		this.cachedTransform.localPosition = startPosition;
		// The factor is set to 1 here and then replaced by the selected character's factor in the
		// next call.
		this.factor = 1;
		this.deltaPosition = Vector3.zero;
		OnChangePlayer(PlayerSelection.PlayerSelected);
	}
		
	private void OnLevelUpdated (Level level) {
		if(Profile.EasyMode) {
			this.speed = this.configEasyMode.GetSettings(level).speed;
		} else
			this.speed = this.config.GetSettings(level).speed;
	}
	
	private void ResetPlayer () {
		this.Start();
	}
	
	/// <summary>
	/// Unlike `ResetPlayer`, this only restores the easy-level speed and leaves the position and
	/// factor as they are.
	/// </summary>
	private void OnGameInit () {
		if(Profile.EasyMode) {
			this.speed = this.configEasyMode.GetSettings(Level.Easy).speed;
		} else
			this.speed = this.config.GetSettings(Level.Easy).speed;
	}
	
	private void OnChangePlayer (PlayerSelection.Player _currentPlayer) {
		if(_currentPlayer == PlayerSelection.Player.Maya) {
			this.ChangeSpeedFactor(1);	
		} else
			this.ChangeSpeedFactor(1.15f);
	}
	
	public void ChangeSpeedFactor(float _newFactor) {
		this.factor = _newFactor;
	}
}
