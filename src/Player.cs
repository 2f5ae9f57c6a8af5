using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player: hands out its AI, motor, health and monitors and reports the end of the world-change
/// animation.
/// </summary>
public class Player : MonoBehaviour
{
	public event Action OnWorldChangeAnimationEnd;

	public AI ai;
	public MovementMotor motor;
	public Health health;
	public HoneyMonitor honeyMonitor;
	public DistanceMonitor distanceMonitor;

	// Materials blinked by FadeManager; SpriteAnimation registers its copies here.
	public List<Material> materials = new List<Material>();

	public List<Material> Materials
	{
		get { return materials; }
	}

	public AI Ai
	{
		get { return ai; }
	}

	public MovementMotor Motor
	{
		get { return motor; }
	}

	public Health Health
	{
		get { return health; }
	}

	public HoneyMonitor HoneyMonitor
	{
		get { return honeyMonitor; }
	}

	public DistanceMonitor DistanceMonitor
	{
		get { return distanceMonitor; }
	}

	internal void WorldChangeAnimationEnded()
	{
		if (OnWorldChangeAnimationEnd != null)
			OnWorldChangeAnimationEnd();
	}
}
