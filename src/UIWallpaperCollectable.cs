/*
 * Opens the wallpaper link of its collectable, after a cast to WallpaperCollectable.
 */
using UnityEngine;

public class UIWallpaperCollectable : UICollectable
{
	private void Open()
    {        
        WallpaperCollectable wc = (WallpaperCollectable)Collectable;
        Application.OpenURL(wc.Wallpaper);
    }
}
