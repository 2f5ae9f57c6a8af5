// Registers the game's two scenes with the engine stand-in.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Loading", LoadingScene.Build);
		Engine.RegisterScene("Game", BuildGame);
	}

	private static void BuildGame()
	{
		GameWorld.Build();
		GameUI.Build();
	}
}
