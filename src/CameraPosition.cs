/*
 * Makes a camera rig follow the player along z at a fixed distance and copy the player's x, while
 * GameCycle events switch the following on and off and restore the starting view. Awake records
 * the start state and disables the component, so LateUpdate runs only after OnGameInit enables it.
 */
using UnityEngine;

public class CameraPosition : MonoBehaviour
{
	public CameraHelper mainCam;
	public Camera playerCam;
	
	private float distanceScreen;
	
	private Player player;
	private Quaternion mainCamStartRotation;
	private float playerCamStartSize;
	private Vector3 startPosition;
	private float startFOV;

	protected Transform _cachedTransform;
	public Transform cachedTransform
	{
		get
		{
			if(_cachedTransform == null)
			{
				_cachedTransform = transform;
			}
			
			return _cachedTransform;
		}
	}

	void Awake()
	{
		player = GameManager.Player;
		mainCamStartRotation = mainCam.transform.localRotation;
		playerCamStartSize = playerCam.orthographicSize;
		startPosition = cachedTransform.position;
		startFOV = mainCam.camera.fieldOfView;
		
		GameCycle.OnGameLoaded += OnGameLoaded;
		GameCycle.OnGameInit += OnGameInit;
		GameCycle.OnMenuCalled += OnMenuCalled;
		
		enabled = false;
	}
	
	void OnEnable()
	{
		// The z offset is taken again at each enable. With the rig at z -10 and the player at 0,
		// the offset is -10, so at player z 50 the rig moves to 40.
		distanceScreen = cachedTransform.position.z - player.Motor.cachedTransform.position.z;

		// Asks mainCam to look one unit along world forward pitched 23 degrees about x, measured
		// from its current position.
		mainCam.LookAt(mainCam.transform.position + Quaternion.Euler(new Vector3(23, 0 ,0))*Vector3.forward,0.5f);
	}

	void OnDestroy()
	{
		GameCycle.OnGameInit -= OnGameInit;
		GameCycle.OnMenuCalled -= OnMenuCalled;
		GameCycle.OnGameLoaded -= OnGameLoaded;
	}
	
	void LateUpdate () 
	{
		Vector3 position = cachedTransform.position;
		position.z = player.Motor.cachedTransform.position.z + distanceScreen;
		position.x = player.Motor.cachedTransform.position.x * 1f;
		cachedTransform.position = position;
	}

	// Event Handlers
	private void OnGameLoaded()
	{
		enabled = false;
		cachedTransform.position = startPosition;
	}

	private void OnGameInit()
	{
		enabled = true;
	}

	/// <summary>
	/// Restores the recorded view without changing whether following is enabled.
	/// </summary>
	private void OnMenuCalled()
	{	
		mainCam.transform.localRotation = mainCamStartRotation;
		playerCam.orthographicSize = playerCamStartSize;
		cachedTransform.position = startPosition;
		mainCam.camera.fieldOfView = startFOV;
	}
}
