/*
 * Opens the picture link of its collectable, after a cast to PictureCollectable.
 */
using UnityEngine;

public class UIPictureCollectable : UICollectable
{
    private void Open()
    {        
        PictureCollectable pc = (PictureCollectable)Collectable;
        Application.OpenURL(pc.Picture);
    }
}
