/*
 * Keeps a two-layer backdrop in step with the current world: a far texture set on one material and
 * a near object, one of each per world, taken from config. Forest is the start state, set in Awake
 * and again on game load and on menu. A world change swaps both layers, and player turning rotates
 * the near layer for parallax.
 */
using System;
using UnityEngine;

public class IlsSkybox : MonoBehaviour
{
	public Transform far;
	public Transform near;
	
	public Material farMaterial;
	
	public GameObject currentNear;
	
	public Config config;
	
	public float paralaxFactor = 0.02f;
	
	void Awake()
	{
		// Only the Pond and Thekla near objects are hidden; the Forest one is left as the scene
		// has it.
		config.GetSettings(WorldsManager.Worlds.Pond).near.SetActiveRecursively(false);
		config.GetSettings(WorldsManager.Worlds.Thekla).near.SetActiveRecursively(false);
		currentNear = config.GetSettings(WorldsManager.Worlds.Forest).near;
		
		farMaterial.mainTexture = config.GetSettings(WorldsManager.Worlds.Forest).far;
		
		GameCycle.OnGameLoaded += OnGameLoaded;
		GameCycle.OnMenuCalled += OnMenuCalled;
		GameManager.Player.Motor.OnTurning += OnTurning;
		GameManager.WorldsManager.OnWorldChangeBegin += OnWorldChangeBegin;
	}
	
	void OnDestroy()
	{
		GameCycle.OnGameLoaded -= OnGameLoaded;
		GameCycle.OnMenuCalled -= OnMenuCalled;
		// Both checks cover managers that are already torn down when the skybox is destroyed.
		if(GameManager.WorldsManager)
		{
			GameManager.WorldsManager.OnWorldChangeBegin -= OnWorldChangeBegin;
		}
		if(GameManager.Player != null)
		{
			GameManager.Player.Motor.OnTurning -= OnTurning;	
		}
	}
	
	private void OnTurning(float _turningValue)
	{
		// Turns against the turn, scaled down: a turning value of 10 with the default factor 0.02
		// rotates near by -0.2 degrees about y.
		near.Rotate (0, -1 * (_turningValue * paralaxFactor),0);
	}
	
	private void OnWorldChangeBegin(WorldsManager.Worlds _newWorld)
	{	
		farMaterial.mainTexture = config.GetSettings(_newWorld).far;
		
		// The old near object is hidden first, so switching to the world already shown leaves its
		// object active.
		currentNear.SetActiveRecursively(false);
		
		currentNear = config.GetSettings(_newWorld).near;
		
		currentNear.SetActiveRecursively(true);
	}

	private void OnGameLoaded()
	{
		SetInitialWorld();
	}
	
	private void OnMenuCalled()
	{
		SetInitialWorld();
	}
	
	private void SetInitialWorld()
	{
		currentNear.SetActiveRecursively(false);
		
		currentNear = config.GetSettings(WorldsManager.Worlds.Forest).near;
		
		currentNear.SetActiveRecursively(true);
		
		farMaterial.mainTexture = config.GetSettings(WorldsManager.Worlds.Forest).far;	
	}
	[Serializable]
	public class Settings
	{
		public Texture far;
	    public GameObject near;
	}
	[Serializable]
	public class Config : WorldObjectsTemplate<Settings>
	{
	}
}
