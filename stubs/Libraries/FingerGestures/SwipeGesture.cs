// Stand-in for FingerGestures 3 SwipeGesture: a finished swipe (direction, start in screen pixels).
using UnityEngine;

public class SwipeGesture
{
	public FingerGestures.SwipeDirection Direction { get; set; }
	public Vector2 StartPosition { get; set; }
}
