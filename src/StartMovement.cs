/*
 * Holds the player still for `sprintAnimationTime` seconds after enabling. Then, on each unpaused
 * frame, it sets the camera field of view and orthographic size and asks the UI to open the
 * control-mode popup.
 */
using UnityEngine;

public class StartMovement : MonoBehaviour {
	
	public Transform cam;
	public GameObject playerObject;
	public Camera mayaCamera;

	private float timeToWait;
	
	private Player player;
	private MovementMotor motor;
	
	public float sprintAnimationTime = 2f;
	
	private void Awake () {
		player = GameManager.Player;
		motor = player.Motor;
	}
	
	private void OnEnable () {
		motor.DeltaPosition = Vector3.zero;
		// Enabled at time 10 with the default of 2 s, it starts acting at 12. Because `Time.time`
		// is scaled, time spent paused does not count toward the wait.
		this.timeToWait = Time.time + this.sprintAnimationTime;
	}
	
	// Update is called once per frame
	private void Update () {
		// A time scale at or below 0.0001 is treated as paused, and nothing happens that frame.
		if(Time.timeScale <= 0.0001f)
			return;
		
		if(this.timeToWait > Time.time)
			return;
		
		mayaCamera.orthographicSize = 2.5f;
		cam.camera.fieldOfView = 85;
		UIGameManager.Instance.OpenUIControlModePopUp();
	}
}
