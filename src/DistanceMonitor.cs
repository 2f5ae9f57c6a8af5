using System;
using UnityEngine;

/// <summary>
/// Whole metres flown forward (along z) in this run plus the distance hive-portal dashes credit;
/// reports each change of the whole-metre value.
/// </summary>
public class DistanceMonitor : MonoBehaviour
{
	public event Action<int> OnDistanceUpdated;
	public event Action<int> OnDistancePortalUpdated;

	private Player player;
	private double flown;
	private float lastZ;

	public int Distance { get; private set; }

	// Distance credited by hive-portal dashes in this run; written by DistancePortalMovement.
	public int PortalDistanceSum { get; set; }

	void Awake()
	{
		player = GameManager.Player;
		lastZ = player.Motor.cachedTransform.position.z;
		GameCycle.OnGameLoaded += OnGameLoaded;
	}

	void OnDestroy()
	{
		GameCycle.OnGameLoaded -= OnGameLoaded;
	}

	// Runs after physics has moved the player; only forward motion counts, so the jump back to the
	// start on a reload adds nothing.
	void LateUpdate()
	{
		float z = player.Motor.cachedTransform.position.z;
		if (z > lastZ)
			flown += z - lastZ;
		lastZ = z;
		int current = (int)flown + PortalDistanceSum;
		if (current == Distance)
			return;
		Distance = current;
		if (player.Ai.portalBehaviour.enabled && OnDistancePortalUpdated != null)
			OnDistancePortalUpdated(current);
		if (OnDistanceUpdated != null)
			OnDistanceUpdated(current);
	}

	private void OnGameLoaded()
	{
		flown = 0;
		Distance = 0;
		PortalDistanceSum = 0;
		lastZ = player.Motor.cachedTransform.position.z;
	}
}
