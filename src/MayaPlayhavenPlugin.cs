using UnityEngine;

public class MayaPlayhavenPlugin : MonoBehaviour
{
	// SDK ANDROID.
	public string androidAppToken = "YOUR_ANDROID_APP_TOKEN";
	public string androidAppSecret = "YOUR_ANDROID_APP_SECRET";
	
	// SDK iOS.
	public string iosAppToken = "YOUR_IOS_APP_TOKEN";
	public string iosAppSecret = "YOUR_IOS_APP_SECRET";
	
	/// <summary>
	/// Initialization must come before the first app-open request.
	/// </summary>
	void Start()
	{
		Playhaven.init(androidAppToken, androidAppSecret, null); // PLAYHAVEN INITIALIZATION.
		Playhaven.requestAppOpen(); // REQUEST FIRST APP OPEN.
	}
	
	/// <summary>
	/// Unity passes false when the app returns to the foreground, so every resume reports another
	/// app open.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus == false) // AFTER PAUSE RETRIEVE.
		{
			Playhaven.requestAppOpen();
		}
	}
}
