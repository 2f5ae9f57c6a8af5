/*
 * Static front for ads: shows and hides are handed, by call-point name, to whatever subscribes to
 * OnShow and OnHide, and this class draws nothing itself. The last shown call point is remembered
 * so the parameterless Show and Hide can repeat it. Helpers turn a screen position into a pixel
 * offset from the Android display metrics and pick a size bucket from the width. Awake registers
 * the instance and keeps it across scene loads.
 */
using UnityEngine;
using System;

public class Advertisement : MonoBehaviour {

	public enum Position
	{
		TopLeft,
		TopCenter,
		TopRight,
		Centered,
		BottomLeft,
		BottomCenter,
		BottomRight
	}

	public enum Size
	{
		Auto,
		Small,
		Medium,
		Large
	}

	private static Advertisement _instance;
	
	private static Advertisement Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = (Advertisement) FindObjectOfType( typeof( Advertisement ) );
			}
			return _instance;
		}
	}
	
	public static event Action<string> OnShow;
	
	public static event Action<string> OnHide;

	// Private vars
	private string callPoint;
	private string currentScreen;

	void Awake()
	{
		_instance = this;
		DontDestroyOnLoad( this );
	}

	void OnDestroy()
	{
	}
	
	/// <summary>
	/// Hides the previous screen's ad before showing the current one; an empty name on either side
	/// skips that step.
	/// </summary>
	public static void ScreenChanged(string previous, string current)
	{
		if(previous != String.Empty)
		{
			Hide (previous);
		}

		if(current != String.Empty)
		{
			Show(current);
		}
	}
	
	public static void Show()
	{
		if(Instance == null)
		{
			return;
		}
		
		if(!string.IsNullOrEmpty(Instance.callPoint))
		{
			Show(Instance.callPoint);
		}
	}

	public static void Hide()
	{
		if(Instance == null)
		{
			return;
		}
		
		if(!string.IsNullOrEmpty(Instance.callPoint))
		{
			Hide(Instance.callPoint);
		}
	}

	/// <summary>
	/// Records the call point as both the remembered call point and the current screen before
	/// raising OnShow.
	/// </summary>
	public static void Show(string callPoint)
	{
		if(Instance == null)
		{
			return;
		}

		Instance.callPoint = callPoint;
		Instance.currentScreen = callPoint;

		if(OnShow != null)
			OnShow(callPoint);
	}

	/// <summary>
	/// Unlike Show, this raises OnHide even when no instance exists in the scene.
	/// </summary>
	public static void Hide(string callPoint)
	{
		if(OnHide != null)
			OnHide(callPoint);
	}
	
	/// <summary>
	/// The offset is measured from the top-left corner with y growing downward, so bottom positions
	/// use h - size.y. For example, with a width of 1080 and size.x of 320, TopCenter gives x =
	/// 380.
	/// </summary>
	public static Vector2 PositionToVector2(Position p, Vector2 size)
	{
		int w = Screen.width;
		int h = Screen.height;

		w = DisplayMetricsAndroid.WidthPixels;
		h = DisplayMetricsAndroid.HeightPixels;

		Vector2 offset = Vector2.zero;
		
		switch(p)
		{
		case Position.TopLeft:
			offset = new Vector2( 0, 0 );
			break;
		case Position.TopCenter:
			offset = new Vector2( (w - size.x) / 2, 0 );
			break;
		case Position.TopRight:
			offset = new Vector2( w - size.x, 0 );
			break;
			
		case Position.Centered:
			offset = new Vector2( (w - size.x) / 2, (h - size.y) / 2 );
			break;
			
		case Position.BottomLeft:
			offset = new Vector2( 0, h - size.y );
			break;
		case Position.BottomCenter:
			offset = new Vector2( (w - size.x) / 2, h - size.y );
			break;
		case Position.BottomRight:
			offset = new Vector2( w - size.x, h - size.y );
			break;
			
		}
		
		return offset;
	}

	/// <summary>
	/// Buckets by pixel width: up to 480 is Small, up to 960 is Medium, and anything wider is
	/// Large, so 720 gives Medium.
	/// </summary>
	public static Size AutoSize()
	{
		float w = 320;
		
		w = DisplayMetricsAndroid.WidthPixels;

		if(w <= 480)
			return Size.Small;
		else if (w <= 960)
			return Size.Medium;
		else
			return Size.Large;
	}
	
	[Serializable]
	public class Banner
	{
		public string callPoint;
		public Position position;
		/// <summary>
		/// Banners report Auto no matter how they are configured.
		/// </summary>
		public Size size
		{
			get
			{
				return Size.Auto;
			}
		}
	}

	[Serializable]
	public class Offer
	{
		public string callPoint;
	}

	[Serializable]
	public class Button
	{
		public string callPoint;
		public Position position;
		public Vector2 offset;
	}
}
