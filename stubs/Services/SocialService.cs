// Stand-in for the platform sharing service: reports the share and closes at once.
using UnityEngine;

public class SocialService : MonoBehaviour
{
	void OnEnable()
	{
		Social.OnOpen += OnOpen;
	}

	void OnDisable()
	{
		Social.OnOpen -= OnOpen;
	}

	void OnOpen(string callPoint)
	{
		Debug.Log("Social: share " + callPoint);
		Social.IsClosed();
	}
}
