using UnityEngine;

/// <summary>
/// ChangeImageAnimation
/// When enableObject plays an animation and
/// the backgound image is changed, 
/// switch to this script in game object with
/// background
/// </summary>
public class ChangeImageAnimation : MonoBehaviour 
{
	bool played = false;
	public bool Played
	{
		get { return played; }
		set { played = value; }
	}
	
	UITweener tween;

	/// <summary>
	/// Restarts the tween forward every time the object is enabled. Played stays false until a
	/// fade-out or disable.
	/// </summary>
	void OnEnable()
	{
        tween = GetComponent<UITweener>();

        if (!tween)
            return;

		played = false;
        tween.enabled = true;
        tween.Reset();
        tween.Play(true);
	}
    
	void OnDisable()
	{
		played = true;
	}

    /// <summary>
    /// Plays the tween backwards and marks it played, so callers can tell the fade has started.
    /// </summary>
    public void FadeOut()
    {
        if (!tween)
            return;

		played = true;
        tween.Play(false);
	}
}
