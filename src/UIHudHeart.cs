/*
 * One HUD heart: shows the on or off sprite to match isOn, and can play both sprite animations
 * with an extra effect.
 */
using UnityEngine;

public class UIHudHeart : MonoBehaviour
{
	public UISprite heartOn;
	public UISprite heartOff;

	public GameObject heartEffect;

	private bool _isOn = true;
	/// <summary>
	/// Setting the value swaps the sprites at once; hearts start on.
	/// </summary>
	public bool isOn
	{
		get
		{
			return _isOn;
		}
		set
		{			
			_isOn = value;
			SetHearts();
		}
	}

	public void PlayAnimation()
	{
		// Enables both sprites for the animation; the next isOn set or OnEnable leaves only one
		// showing.
		heartOff.enabled = true;
		heartOn.enabled = true;
		heartOff.animation.Play();
		heartOn.animation.Play();
		heartEffect.SetActiveRecursively(true);
	}

    void OnEnable()
    {
    	SetHearts();
    	// Re-applies the sprite state and hides the effect whenever the heart is shown.
    	heartEffect.SetActiveRecursively(false);
    }

	private void SetHearts()
	{
		heartOn.enabled = isOn;
		heartOff.enabled = !isOn;
	}
}
