/*
 * Displays one collectable. Assigning Collectable copies its title and description into the labels
 * and shows its icon only once it is completed.
 */
using UnityEngine;

public class UICollectable : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel descriptionLabel;
    public UISprite iconSprite;

    protected Collectable collectable;
    protected UICollectableScreen screen;

    public Collectable Collectable
    {
        get
        {
            return collectable;
        }
        set
        {
            collectable = value;
            titleLabel.text = collectable.Title;
            descriptionLabel.text = collectable.Description;
            // For an incomplete collectable, or when no iconSprite is assigned, the sprite keeps
            // whatever name it already had.
            if (iconSprite && collectable.Completed)
                iconSprite.spriteName = collectable.Icon;
        }
    }

    public UICollectableScreen Manager
    {
        get
        {
            return screen;
        }
        set
        {
            screen = value;
        }
    }
}
