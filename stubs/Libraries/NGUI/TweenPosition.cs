// Stand-in for NGUI 2.x TweenPosition: tweens the local position.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 position
	{
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor)
	{
		position = from * (1f - factor) + to * factor;
	}
}
