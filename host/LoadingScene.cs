// The "Loading" scene: splash screens fading in one after another, then the loading screen, then the Game scene.
using UnityEngine;
using static SceneKit;

public static class LoadingScene
{
	public static void Build()
	{
		GameObject root = Obj("UIRoot", null);
		UILoadingManager manager = Add<UILoadingManager>(Obj("LoadingManager", root));
		manager.gameScene = "Game";
		manager.individualSplashTime = 1f;
		string[] logos = { "StudioLogo", "PublisherLogo", "GameLogo" };
		manager.splashScreens = new UISplashScreen[logos.Length];
		for (int i = 0; i < logos.Length; i++)
		{
			GameObject splash = Obj("Splash" + (i + 1), root);
			UISplashScreen screen = Add<UISplashScreen>(splash);
			UITexture logo = Add<UITexture>(splash);
			logo.color = new Color(1f, 1f, 1f, 0f);
			Child<UILabel>(logos[i], splash).text = logos[i];
			screen.tween = Add<TweenColor>(splash);
			screen.tween.from = new Color(1f, 1f, 1f, 0f);
			screen.tween.enabled = false;
			// Hidden until the manager shows it, so nothing is on screen before the first frame.
			splash.SetActive(false);
			manager.splashScreens[i] = screen;
		}
		manager.loadingScreen = Obj("LoadingScreen", root);
		Child<UILabel>("LoadingLabel", manager.loadingScreen).text = "Loading...";
		manager.loadingScreen.SetActive(false);
	}
}
