using UnityEngine;

/// <summary>
/// Componente que inplementa el modo de juego por click.
/// </summary>
public class UIGameTouchMode : MonoBehaviour 
{
	public Camera m_uiCamera;
	
	private bool m_isPlaying;
	
	private bool m_pressing;
	private KeyCode m_currentKey;
	
	private KeyCode m_rightKey = KeyCode.RightArrow;
	private KeyCode m_leftKey = KeyCode.LeftArrow;

	private void Awake()
	{
		// Subscribed in Awake and removed only in OnDestroy, so these handlers also run while the
		// object is inactive.
		GameCycle.OnGameInit += OnGameInit;
		GameCycle.OnGameFinished += OnGameFinished;
		GameCycle.OnGamePaused += OnGamePaused;
		GameCycle.OnGameResumed += OnGameResumed;	
		GameManager.OnSwitchControlMode += OnSwitchControlMode;
	}
	
	private void OnDestroy()
	{
		GameCycle.OnGameInit -= OnGameInit;
		GameCycle.OnGameFinished -= OnGameFinished;
		GameCycle.OnGamePaused -= OnGamePaused;
		GameCycle.OnGameResumed -= OnGameResumed;	
		
		GameManager.OnSwitchControlMode -= OnSwitchControlMode;
	}
	
	private void Update()
	{
		// Recomputed every frame while held, so dragging across the centre switches direction
		// without lifting the finger.
		if (m_pressing)
			SetCurrentKey();
	}
	
	private void OnPress(bool p_isPressed)
	{
		m_pressing = p_isPressed;
		
		if (m_pressing)
		{
			// El modo toque calcula cual es la dirección basado en la posición del click
			SetCurrentKey();
		}
		else
		{
			// Releasing clears the steering, so GetSteering returns None.
			m_currentKey = KeyCode.None;
		}
	}
	
	// Activa el modo toque cuando lo usuarios selecciona ese modo de control
	public void CheckGameMode()
	{
		if (GameManager.ControlMode == GameControlMode.TouchMode)
		{
			// Reactivates the object in case it was turned off. In accelerometer mode only the
			// collider is turned off and the object is left as is.
			gameObject.SetActive(true);
            this.collider.enabled = true;
		}
		else
		{
			this.collider.enabled = false;
		}
	}
	
	/// <summary>
	/// Get the current direction
	/// </summary>
	public KeyCode GetSteering ()
	{
		return m_currentKey;
	}
	
	/// <summary>
	/// Calcula la dirección basado en la posición del click en el touch area
	/// </summary>
	private void SetCurrentKey ()
	{
		// Raycast para saber donde se hizo click sobre el touch area
		Ray p_ray = m_uiCamera.ScreenPointToRay(Input.mousePosition); 
		
		RaycastHit hit;
		
		// The cast uses the default layer mask and a length of 1000, so the first collider hit
		// need not be this touch area.
		if (Physics.Raycast (p_ray , out hit, 1000)) 
		{
			// A hit exactly at this transform's x, or no hit at all, keeps the previous key.
			if (hit.point.x >  transform.position.x)
			{
				m_currentKey = m_rightKey;
			}
			else if (hit.point.x < transform.position.x)
			{
				m_currentKey = m_leftKey;
			}
		}
	}
	
	/// <summary>
	/// Desactiva si se cambia a usar el control de acelerómetro
	/// </summary>
	private void OnSwitchControlMode(GameControlMode p_controlMode)
	{
		// Switches while paused or between games are ignored; OnGameResumed and CheckGameMode set
		// the collider later.
		if (GameCycle.paused || !m_isPlaying)
			return;
		
		switch (p_controlMode)
		{
		case GameControlMode.AccelerometerMode:
			this.collider.enabled = false;
			break;
			
		case GameControlMode.TouchMode:		
            this.collider.enabled = true;
			break;
		}
	}
	
	/// <summary>
	/// Initialices for new game
	/// </summary>
	private void OnGameInit()
	{
		m_isPlaying = true;
	}
	
	/// <summary>
	/// Disable the pressing events when game is over
	/// </summary>
	private void OnGameFinished()
	{
		this.collider.enabled = false;
		m_isPlaying = false;
	}
	
	/// <summary>
	/// Disable pressing events if game is paused
	/// </summary>
	private void OnGamePaused()
	{
		this.collider.enabled = false;
	}
	
	/// <summary>
	/// Enable pressing events if game start again
	/// </summary>
	private void OnGameResumed()
	{
		if (GameManager.ControlMode == GameControlMode.TouchMode)
		{
			gameObject.SetActive(true);
            this.collider.enabled = true;
		}
		else
		{
			// Outside touch mode, resuming turns input off and also clears m_isPlaying.
			OnGameFinished();
		}
	}
}
