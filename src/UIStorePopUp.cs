/*
 * Pop-up that shows one item; assigning Item copies its title, description and price into the
 * labels at once, and its sprite name only when a sprite is linked.
 */
using UnityEngine;

public class UIStorePopUp : UIPopUp {

    public UIStoreScreen manager;

    public UILabel titleLabel;
    public UILabel descriptionLabel;
    public UILabel price;
    public UISprite sprite;

    private Item item;

    public Item Item
    {
        get
        {
            return item;
        }
        set
        {
            item = value;
            titleLabel.text = item.Title;
            descriptionLabel.text = item.Description;
            price.text = item.Price;


            if (sprite)
            {
                sprite.spriteName = item.SpriteName;
            }
        }
    }
}
