// Stand-in for NGUI 2.x UIDraggablePanel: a scrollable panel; ResetPosition scrolls it back to where it started.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	Vector3 mStart;
	bool mAwake;

	void Awake()
	{
		mStart = transform.localPosition;
		mAwake = true;
	}

	public void ResetPosition()
	{
		if (mAwake)
		{
			transform.localPosition = mStart;
		}
	}
}
