/*
 * Tab header button that raises OnClicked and toggles its header tween on click. It also responds
 * to swipes, right for the object named ButtonExtras and left for ButtonUpgrades, but only while
 * its collider is enabled.
 */
using UnityEngine;
using System;

public class UITabButton : MonoBehaviour 
{
    public TweenPosition headerTween;
	private UILabel toggleLabel; 
	private TweenColor labelTween;
	private Collider myCollider;
	
	public event Action<UITabButton> OnClicked;
	
	private void Awake()
	{
		toggleLabel = GetComponentInChildren<UILabel>();
		labelTween = GetComponentInChildren<TweenColor>();
		myCollider = collider;
	}
	
	private void OnEnable()
	{
		if (headerTween)
		    headerTween.Reset();
    }
	
	// Dispara el evento al hacer click
    private void OnClick()
    {
		if (OnClicked != null)
			OnClicked(this);
		if(headerTween != null)
        	headerTween.Toggle();
    }
	
	// Gesto swipe, para abrir pestañas
	private void OnSwipe(SwipeGesture gesture)
	{
		// Esto es un fix mientras no encontremos el init del GestureManager
		if (GameManager.BlockedInput)
			return;
		
		if (gesture.Direction == FingerGestures.SwipeDirection.Right)
		{
			if (name == "ButtonExtras" && myCollider.enabled)
				OnClick();
		}
		else if (gesture.Direction == FingerGestures.SwipeDirection.Left)
		{
			if (name == "ButtonUpgrades" && myCollider.enabled)
				OnClick();
		}
	}
	
	/// <summary>
	/// Plays the label colour tween toward toggle and disables the collider while toggled, which
	/// also makes the swipe check skip this tab. Does nothing without a child label.
	/// </summary>
	public void ToggleButton(bool toggle)
	{
		if(toggleLabel == null)
			return;
		labelTween.Play(toggle);
		myCollider.enabled = !toggle;
	}
}
