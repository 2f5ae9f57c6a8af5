// Stand-in for the PlayHaven ad plugin: logs what was asked and shows nothing.
using System.Collections.Generic;
using UnityEngine;

public static class Playhaven
{
	public static void init(string appToken, string appSecret, string gcmProjectNumber = null)
	{
		Debug.Log("Playhaven: init");
	}

	public static void requestAppOpen()
	{
		Debug.Log("Playhaven: app open");
	}

	public static void sendContentRequest(string placement, bool showsOverlayImmediately, bool shouldAnimate = true, Dictionary<string, object> dimensions = null)
	{
		Debug.Log("Playhaven: content request " + placement);
	}
}
