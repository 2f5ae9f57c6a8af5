/*
 * Plays splash screens one after another, then shows a loading screen and loads the game scene
 * asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UILoadingManager : MonoBehaviour
{
	public string gameScene;
	public float individualSplashTime;
	public UISplashScreen[] splashScreens;
	
	public GameObject loadingScreen;
	
	void Start()
	{
		foreach(UISplashScreen splash in splashScreens)
		{
			splash.gameObject.SetActiveRecursively(false);
			// Each fade takes half the time a splash stays up; 4 seconds gives a 2-second fade.
			splash.tween.duration = individualSplashTime/2;
		}
		
		loadingScreen.SetActiveRecursively(false);

		StartCoroutine(Splash());
	}
	
	private IEnumerator Splash()
	{
		int i = 0;
		// Each step hides the previous splash, shows the next and fades it in. The last splash
		// stays active under the loading screen.
		while (i < splashScreens.Length)
		{
			if (i > 0)
			{
				splashScreens[i-1].gameObject.SetActiveRecursively(false);
			}
			splashScreens[i].gameObject.SetActiveRecursively(true);
			splashScreens[i].FadeIn();
			yield return new WaitForSeconds(individualSplashTime);
			i++;
		}
		
		loadingScreen.SetActiveRecursively(true);
		// Waits one frame end so the loading screen is drawn before loading begins.
		yield return new WaitForEndOfFrame();
		Application.LoadLevelAsync(gameScene);
		
		yield break;
	}
}
