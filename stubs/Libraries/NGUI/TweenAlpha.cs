// Stand-in for NGUI 2.x TweenAlpha: tweens the alpha of the widget on its object (or below it).
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		UIWidget widget = GetComponentInChildren<UIWidget>();
		if (widget != null)
		{
			widget.alpha = Mathf.Lerp(from, to, factor);
		}
	}
}
