// Game scene, part 3: store, zoom-collectibles, album and credits screens (built in code).
using UnityEngine;

public static class GameUIStore
{
	public static UIStoreScreen StoreScreen;
	public static UIZoomCollectibles ZoomScreen;

	public static void Build(GameObject uiRoot, GameObject menuScreen)
	{
	}
}
