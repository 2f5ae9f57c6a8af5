/*
 * Toggles a zoom animation on the scene's one CameraZoomCollectibles, which is found on first use
 * and cached; a click does nothing when there is none in the scene.
 */
using UnityEngine;

public class CameraZoomCollectibles : MonoBehaviour
{
	private bool zoomIn;
	
	private static CameraZoomCollectibles _instance;
   	private static CameraZoomCollectibles Instance
   	{
   		get
   		{
   			if(_instance == null)
   			{
   				_instance = (CameraZoomCollectibles) FindObjectOfType(typeof(CameraZoomCollectibles));
   			}
   			return _instance;
   		}
   	}

	void Awake()
	{
		zoomIn = false;
	}

	void OnEnable()
	{
	}

	void OnDestroy()
	{
	}
	
	#region Handlers
	
	// Button Zoom
	public static void OnZoomClick()
	{
		if(Instance == null)
		{
			return;
		}
		
		Debug.Log("OnZoomClick");
		
		Instance.DoZoom();
	}
	
	#endregion
	
	// Zoom Control In/Out
	private void DoZoom()
	{
		// zoomIn records which way the next click goes. Zooming out plays the same clip backwards
		// from its end rather than using a second clip.
		if (!zoomIn) 
		{
			animation["zoomCollectables"].speed = 1;
			animation.CrossFade("zoomCollectables");
			zoomIn = true;
		}
		else
		{
			animation["zoomCollectables"].speed = -1;
			animation["zoomCollectables"].time = animation["zoomCollectables"].length;
			animation.CrossFade("zoomCollectables");
			zoomIn = false;
		}
	}
}
