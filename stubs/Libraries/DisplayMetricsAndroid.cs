// Stand-in for the Android display-metrics helper: the screen size in pixels.
using UnityEngine;

public static class DisplayMetricsAndroid
{
	public static int WidthPixels
	{
		get { return Screen.width; }
	}

	public static int HeightPixels
	{
		get { return Screen.height; }
	}
}
