/*
 * Holds one T per world and returns the one for a given Worlds value. Any other value logs an
 * error and yields default(T).
 */
using UnityEngine;

public abstract class WorldObjectsTemplate<T>
{
	public T forest;
	public T thekla;
	public T pond;
	
	public T GetSettings (WorldsManager.Worlds world)
	{
		switch(world)
		{
			case WorldsManager.Worlds.Forest:
				return forest;
			case WorldsManager.Worlds.Thekla:
				return thekla;
			case WorldsManager.Worlds.Pond:
				return pond;
			default:
				Debug.LogError("World not configured");
				return default(T);
		}
	}
}
