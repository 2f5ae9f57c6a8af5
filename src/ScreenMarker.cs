/*
 * Places its object at start on the screen edge chosen by screenAnchor, at the player's depth. A
 * ray from myCamera through the middle of the left or right screen edge is intersected with a
 * plane. That plane faces the camera's forward axis and passes through the player's position.
 */
using UnityEngine;

public class ScreenMarker : MonoBehaviour 
{	
	public enum ScreenAnchor
	{
		Right,
		Left,
		Top,
		Bottom
	}
	
	public ScreenAnchor screenAnchor = ScreenAnchor.Right;
	
	// Our focus point to place objects in front of.
	public Transform Player;
	// The camera that renders this particular scene.
	public Camera myCamera;
	
	protected Transform _cachedTransform;
	public Transform cachedTransform{
		get{
			if(_cachedTransform == null)
				_cachedTransform = transform;
				return _cachedTransform;
		}
	}
	
	void Start()
	{
		switch(screenAnchor)
		{
			case ScreenAnchor.Right:
				// Screen.width is the right edge in pixels. For example, on a 1920x1080 screen the
				// ray passes through (1920, 540).
				Ray rayRight = myCamera.ScreenPointToRay(new Vector3(Screen.width * 1F, Screen.height * 0.5f, 0f));
				Plane GroundPlaneRight = new Plane(myCamera.transform.forward, Player.transform.position);
				float distanceRight;
				// If the ray does not hit the plane, the object keeps its current position.
				if ( GroundPlaneRight.Raycast(rayRight, out distanceRight) ) 
				{
					Vector3 pos = rayRight.GetPoint(distanceRight);
					cachedTransform.position = pos;
				}
				
				break;
			case ScreenAnchor.Left:
				Ray rayLeft = myCamera.ScreenPointToRay(new Vector3(0f, Screen.height * 0.5f, 0f));
				Plane GroundPlaneLeft = new Plane(myCamera.transform.forward, Player.transform.position);
				float distanceLeft;
				if ( GroundPlaneLeft.Raycast(rayLeft, out distanceLeft) ) 
				{
					Vector3 pos = rayLeft.GetPoint(distanceLeft);
					cachedTransform.position = pos;
				}
				break;
		}
	}
}
