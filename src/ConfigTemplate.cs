/*
 * Holds one value of type T per difficulty level and returns the value that matches a given Level.
 */
using UnityEngine;

public abstract class ConfigTemplate<T>
{
	public T easy;
	public T easy2;
	public T medium;
	public T medium2;
	public T hard;
	public T hard2;
	
	public T GetSettings (Level level)
	{
		switch(level)
		{
			case Level.Easy:
				return easy;
			case Level.Easy2:
				return easy2;
			case Level.Medium:
				return medium;
			case Level.Medium2:
				return medium2;
			case Level.Hard:
				return hard;
			case Level.Hard2:
				return hard2;
			// Any other Level logs an error and returns default(T), which is null for reference
			// types.
			default:
				Debug.LogError("Level not configured");
				return default(T);
		}
	}
}
