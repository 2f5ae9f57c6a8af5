// Stand-in for NGUI 2.x UITweener: moves a value from its start (factor 0) to its end (factor 1) over `duration` seconds.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		PingPong
	}

	public Style style = Style.Once;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	float mDirection = 1f;
	float mLastRealTime;

	void OnEnable()
	{
		mLastRealTime = Time.realtimeSinceStartup;
	}

	void Start()
	{
		Update();
	}

	void Update()
	{
		// Like NGUI 2 (ignoreTimeScale on by default), tweens run in real time, so they still move while the game is paused.
		float now = Time.realtimeSinceStartup;
		float delta = Mathf.Min(now - mLastRealTime, 1f);
		mLastRealTime = now;
		mFactor += delta * mDirection * (duration > 0f ? 1f / duration : 1000f);
		if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mDirection = -mDirection;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mDirection = -mDirection;
			}
		}
		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
			// Stays on if the receiver played it again.
			if ((mFactor == 1f && mDirection > 0f) || (mFactor == 0f && mDirection < 0f))
			{
				enabled = false;
			}
		}
		else
		{
			OnUpdate(mFactor);
		}
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	// Back to the start of the current direction, applied at once.
	public void Reset()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		OnUpdate(mFactor);
	}

	// Reverses the direction (forward when at the start) and plays.
	public void Toggle()
	{
		mDirection = mFactor > 0f ? -mDirection : 1f;
		enabled = true;
	}

	protected abstract void OnUpdate(float factor);
}
