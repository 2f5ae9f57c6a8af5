/*
 * Steers the player each frame. `GetSteering` turns accelerometer tilt or touch buttons into a
 * clamped `Inclination`, and the Move methods build a velocity of x = Speed * Inclination and z =
 * Speed, which is written to the motor. Per-character tuning comes from `OnChangePlayer`, which
 * runs on every enable and on each `PlayerSelection` change.
 */
using UnityEngine;

public class FlyMovement : MonoBehaviour {
	
	public UIGameTouchMode uiGameTouchMode;
	
	private Player player;
	private MovementMotor motor;
	
	#region Steering
	private Vector3 velocity;
	private KeyCode currentAction;
	
	private float inclination;
	/// <summary>
	/// In accelerometer mode, a new value whose magnitude differs from the current one by less than
	/// `minStep` is ignored. Because magnitudes are compared, a flip from 0.5 to -0.5 is ignored
	/// too. Accepted values are clamped to plus or minus `maxInclination`, so 2 becomes 1.5 for
	/// Willy.
	/// </summary>
	public float Inclination
	{
		get { return this.inclination; }
		set {
			if(GameManager.ControlMode == GameControlMode.AccelerometerMode 
			   && Mathf.Abs( Mathf.Abs(value) - Mathf.Abs(this.inclination)) < this.minStep)
				return;
			this.inclination = value; 
			if(this.inclination > this.maxInclination) 
				this.inclination = this.maxInclination; 
			if(this.inclination < -this.maxInclination) 
				this.inclination = -this.maxInclination; 
		}
	}

	/// <summary>
	/// This is the lateral velocity change, read by `PlayerInclination`. `velocity` is zeroed just
	/// before it is computed, so it equals Speed * Inclination. For example, Speed 4 and
	/// Inclination 0.5 give 2.
	/// </summary>
	private float deltaInclination;
	public float DeltaInclination {
		get { return this.deltaInclination; }
		set { this.deltaInclination = value; }
	}
	
	public float turnVelocityFactor = 3f;
	public float minStep = 0.02f;
	
	public float mayaTurnVelocityFactor = 3f;
	public float willyTurnVelocityFactor = 1.5f;
	public float willyTurnVelocityFactorEasyMode = 1.5f;

	public float mayaMaxInclination = 3f;
	public float willyMaxInclination = 1.5f;
	
	public float inclinationFactorTouchMaya = 0.075f;
	public float inclinationFactorTouchWilly = 0.05f;
	public float inclinationFactorTouchWillyEasyMode = 0.025f;

	private float usedInclinationFactorTouch;
	private float maxInclination;
	#endregion
	
	private void Awake () {
		player = GameManager.Player;
		motor = player.Motor;
		inclination = 0;
		deltaInclination = 0;
		// The subscription is made in `Awake` and removed in `OnDestroy`, so selection changes are
		// tracked even while this component is disabled.
		PlayerSelection.OnChangePlayer += OnChangePlayer;
	}
	
	private void OnEnable ()
	{
		inclination = 0;
		deltaInclination = 0;
		OnChangePlayer (PlayerSelection.PlayerSelected);
	}

	private void OnDestroy() {
		PlayerSelection.OnChangePlayer -= this.OnChangePlayer;
	}
	
	// Update is called once per frame
	private void Update () {
		currentAction = this.GetSteering();
		// Every action other than Up or Right goes to `MoveLeft`, including `KeyCode.None` from a
		// touch frame with no input. `MoveLeft` applies the current inclination whatever its sign,
		// so the player keeps drifting at the held inclination.
		if(currentAction == KeyCode.UpArrow) // Move Foward
			this.MoveFoward();
		else if(currentAction == KeyCode.RightArrow) // Move Right
			this.MoveRight();
		else // Move Left
			this.MoveLeft();

		this.motor.DeltaPosition = velocity;
	}
	
	/// <summary>
	/// Flies straight along z at the factored motor speed with no lateral component.
	/// `deltaInclination` is left unchanged.
	/// </summary>
	private void MoveFoward()
	{
		this.velocity = Vector3.zero;
		this.velocity.z = this.motor.Speed;		
	}
	
	private void MoveRight()
	{
		this.velocity = Vector3.zero;
		this.deltaInclination = motor.Speed*Inclination - velocity.x;
		this.velocity.x = motor.Speed * Inclination;
		this.velocity.z = this.motor.Speed;
	}

	private void MoveLeft()
	{
		this.velocity = Vector3.zero;
		this.deltaInclination = motor.Speed * Inclination - velocity.x;
		this.velocity.x = motor.Speed * Inclination;
		this.velocity.z = this.motor.Speed;
	}

	private KeyCode GetSteering()
	{
		// The default `KeyCode` is None. A touch frame with no command returns it.
		KeyCode action = new KeyCode ();
		switch(GameManager.ControlMode)
		{
			case GameControlMode.AccelerometerMode:
				float h = Input.acceleration.x;
				
				// The tilt is scaled before clamping. For example, 0.3 * 3 gives 0.9. A positive
				// inclination means Right, and zero or negative means Left.
				Inclination = h * this.turnVelocityFactor;
				action = this.inclination > 0f ? KeyCode.RightArrow : KeyCode.LeftArrow;
				break;
			case GameControlMode.TouchMode:
				KeyCode command = this.uiGameTouchMode.GetSteering();
				if(command != KeyCode.None)
				{
					action = command;
					// Each frame a button is held, the inclination moves by the touch factor. At
					// Maya's 0.075 per frame, it reaches her limit of 3 after 40 frames. The
					// `minStep` filter does not apply in touch mode.
					if(action == KeyCode.LeftArrow) {
						Inclination -= this.usedInclinationFactorTouch;
					} else if(action == KeyCode.RightArrow)
						Inclination += this.usedInclinationFactorTouch;
				}
				break;
		}
		
		return action;
	}
	
	/// <summary>
	/// Maya's values do not depend on easy mode, while Willy has separate easy-mode values. This
	/// method overwrites `turnVelocityFactor`, so an inspector value for that field only lasts
	/// until the first enable.
	/// </summary>
	private void OnChangePlayer (PlayerSelection.Player _currentPlayer)
	{
		if(_currentPlayer == PlayerSelection.Player.Maya) {
			this.usedInclinationFactorTouch = inclinationFactorTouchMaya;
			this.maxInclination = mayaMaxInclination;
			this.turnVelocityFactor = this.mayaTurnVelocityFactor;
		} else {
			this.maxInclination = willyMaxInclination;
			if(Profile.EasyMode) {
				this.usedInclinationFactorTouch = inclinationFactorTouchWillyEasyMode;
				this.turnVelocityFactor = willyTurnVelocityFactorEasyMode;
			} else {
				this.usedInclinationFactorTouch = inclinationFactorTouchWilly;
				this.turnVelocityFactor = willyTurnVelocityFactor;
			}
		}
	}
}
