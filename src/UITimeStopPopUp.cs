/*
 * Freezes game time while the object is enabled and sets it back to normal speed when it is
 * disabled, logging each step.
 */
using UnityEngine;

public class UITimeStopPopUp : MonoBehaviour {

	void Awake()
	{
	    Debug.Log("[UITimeStopPopUp] Awake");
	}

	void OnEnable()
	{
	    Debug.Log("[UITimeStopPopUp] OnEnable");
		Time.timeScale = 0f;
	}

	void OnDisable()
	{
	    Debug.Log("[UITimeStopPopUp] OnDisable");
		Time.timeScale = 1f;
	}
}
