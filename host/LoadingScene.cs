// The "Loading" scene: splash screens fading in one after another, then the loading screen, then the Game scene.
using UnityEngine;

public static class LoadingScene
{
	public static void Build()
	{
		GameObject root = SceneKit.Obj("UIRoot", null);
		UILoadingManager manager = SceneKit.Add<UILoadingManager>(SceneKit.Obj("LoadingManager", root));
		manager.gameScene = "Game";
		manager.individualSplashTime = 1f;
		string[] logos = { "StudioLogo", "PublisherLogo", "GameLogo" };
		manager.splashScreens = new UISplashScreen[logos.Length];
		for (int i = 0; i < logos.Length; i++)
		{
			GameObject splash = SceneKit.Obj("Splash" + (i + 1), root);
			UISplashScreen screen = SceneKit.Add<UISplashScreen>(splash);
			UITexture logo = SceneKit.Add<UITexture>(splash);
			logo.color = new Color(1f, 1f, 1f, 0f);
			SceneKit.Child<UILabel>(logos[i], splash).text = logos[i];
			screen.tween = SceneKit.Add<TweenColor>(splash);
			screen.tween.from = new Color(1f, 1f, 1f, 0f);
			screen.tween.to = Color.white;
			screen.tween.enabled = false;
			// Hidden until the manager shows it, so nothing is on screen before the first frame.
			splash.SetActive(false);
			manager.splashScreens[i] = screen;
		}
		manager.loadingScreen = SceneKit.Obj("LoadingScreen", root);
		SceneKit.Child<UITexture>("LoadingBackground", manager.loadingScreen);
		SceneKit.Child<UILabel>("LoadingLabel", manager.loadingScreen).text = "Loading...";
		manager.loadingScreen.SetActive(false);
	}
}
