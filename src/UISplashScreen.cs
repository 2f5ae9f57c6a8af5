/*
 * A splash screen that fades through one colour tween, played forward or in reverse.
 */
using UnityEngine;

public class UISplashScreen : MonoBehaviour
{
	
	public TweenColor tween;
	
	public void FadeIn()
	{
		tween.Play(true);
	}
	
	public void FadeOut()
	{
		tween.Play(false);
	}
}
