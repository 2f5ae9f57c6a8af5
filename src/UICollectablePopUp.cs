/*
 * Shows one collectable in a pop-up: a title, an optional icon and, for fact collectables only, a
 * description line holding the fact.
 */
using UnityEngine;

public class UICollectablePopUp : UIPopUp
{
	public UILabel titleLabel;
	public UILabel descriptionLabel;
	public UISprite iconSprite;
	
	private Collectable collectable;
	private UICollectableScreen screen;

	/// <summary>
	/// Routes through the Collectable setter first, because that setter hides the description; the
	/// label is shown and filled only afterwards. A value that is not a FactCollectable fails the
	/// cast.
	/// </summary>
	public Collectable FactCollectable
	{
		get
		{
			return collectable;
		}
		set
		{
			Collectable = value;
			FactCollectable f =  (FactCollectable)collectable;
			descriptionLabel.gameObject.active = true;
			descriptionLabel.text = f.Fact;			
		}
	}
	
	public Collectable Collectable
	{
		get
		{
			return collectable;
		}
		// Needs titleLabel and a non-null value; the icon and description are skipped when their
		// references are missing.
		set
		{
			collectable = value;
			
			titleLabel.text = collectable.Title;
			if (iconSprite)
			{
				iconSprite.spriteName = collectable.Icon;        	
			}
			if (descriptionLabel != null)
			{
				descriptionLabel.gameObject.active = false;
			}
		}
	}

	/// <summary>
	/// Fills the labels before base.Open so the pop-up opens with its content already in place.
	/// </summary>
	public void Open(FactCollectable collectable)
	{
		FactCollectable = collectable;
		base.Open();		
	}
}
