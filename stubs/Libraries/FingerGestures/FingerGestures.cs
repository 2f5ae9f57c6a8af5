// Stand-in for FingerGestures 3: turns the host's swipe on an object into an OnSwipe(SwipeGesture) message to it.
using UnityEngine;

public class FingerGestures
{
	public enum SwipeDirection
	{
		None,
		Right,
		Left
	}

	// Like the recognizer's raycast, only a shown object can be swiped.
	public static void Swipe(GameObject go, SwipeDirection dir, Vector2 startPosition)
	{
		if (go == null || !go.activeInHierarchy)
		{
			return;
		}
		SwipeGesture gesture = new SwipeGesture();
		gesture.Direction = dir;
		gesture.StartPosition = startPosition;
		go.SendMessage("OnSwipe", gesture, SendMessageOptions.DontRequireReceiver);
	}
}
