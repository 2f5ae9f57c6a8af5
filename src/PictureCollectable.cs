/*
 * Picture collectable. Picture builds an image URL from a fixed base, the picture name and ".jpg".
 * Awake sets the category and puts the handler's goal into the description's "#value".
 */
using UnityEngine;

public class PictureCollectable : Collectable {
    public string picture;
    private string link = "http://collectables.example/ftsk/pictures/";
    public string Picture
    {
        get
        {
            return link + picture + ".jpg";
        }
    }

    protected void Awake()
    {
        type = Category.Picture;
        descriptionReplaces.Add("#value", handler.Goal.ToString());
    }
}
