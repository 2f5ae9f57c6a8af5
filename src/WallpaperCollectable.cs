/*
 * A collectable whose image address is a fixed prefix, the wallpaper name and ".jpg"; its
 * description's "#value" shows handler.Goal.
 */
using UnityEngine;

public class WallpaperCollectable : Collectable {
    public string wallpaper;
    private string link = "http://collectables.example/ftsk/wallpapers/";
    public string Wallpaper
    {
        get
        {
            // For example, wallpaper "sky" gives the prefix followed by "sky.jpg".
            return link + wallpaper + ".jpg";
        }
    }

    protected void Awake()
    {
        type = Category.Wallpaper;
        descriptionReplaces.Add("#value", handler.Goal.ToString());
    }
}
