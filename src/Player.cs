// The player: hands out its AI, motor, health and monitors (serialized, or looked up on first use) and reports the end of the world-change animation.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
	public event Action OnWorldChangeAnimationEnd;

	public AI ai;
	public MovementMotor motor;
	public Health health;
	public HoneyMonitor honeyMonitor;
	public DistanceMonitor distanceMonitor;

	/// <summary>
	/// Materials blinked by FadeManager; SpriteAnimation registers its copies here.
	/// </summary>
	public List<Material> materials = new List<Material>();

	public List<Material> Materials
	{
		get { return materials; }
	}

	// Lookups only replace unset fields (not destroyed ones), so teardown code can still unsubscribe.
	public AI Ai
	{
		get
		{
			if ((object)ai == null)
				ai = GetComponentInChildren<AI>();
			return ai;
		}
	}

	public MovementMotor Motor
	{
		get
		{
			if ((object)motor == null)
				motor = GetComponentInChildren<MovementMotor>();
			return motor;
		}
	}

	public Health Health
	{
		get
		{
			if ((object)health == null)
				health = GetComponentInChildren<Health>();
			return health;
		}
	}

	public HoneyMonitor HoneyMonitor
	{
		get
		{
			if ((object)honeyMonitor == null)
				honeyMonitor = GetComponentInChildren<HoneyMonitor>();
			return honeyMonitor;
		}
	}

	public DistanceMonitor DistanceMonitor
	{
		get
		{
			if ((object)distanceMonitor == null)
				distanceMonitor = GetComponentInChildren<DistanceMonitor>();
			return distanceMonitor;
		}
	}

	internal void WorldChangeAnimationEnded()
	{
		if (OnWorldChangeAnimationEnd != null)
			OnWorldChangeAnimationEnd();
	}
}
