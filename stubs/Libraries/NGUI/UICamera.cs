// Stand-in for NGUI 2.x UICamera: turns the host's touches on an object into OnPress / OnClick messages to it.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// False blocks all UI input (GameManager.BlockGUICamera).
	public bool useTouch = true;

	static List<UICamera> mList = new List<UICamera>();
	static GameObject mPressed;

	void OnEnable()
	{
		mList.Add(this);
	}

	void OnDisable()
	{
		mList.Remove(this);
	}

	// Input reaches only shown objects, and none while an enabled UICamera has useTouch off.
	static bool Accepts(GameObject go)
	{
		foreach (UICamera cam in mList)
		{
			if (cam != null && cam.enabled && !cam.useTouch)
			{
				return false;
			}
		}
		return go != null && go.activeInHierarchy;
	}

	// A touch only lands on an object whose collider is on.
	public static void Press(GameObject go)
	{
		if (!Accepts(go) || (go.collider != null && !go.collider.enabled))
		{
			return;
		}
		mPressed = go;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
	}

	// OnClick follows only when the same object was pressed.
	public static void Release(GameObject go)
	{
		if (!Accepts(go))
		{
			return;
		}
		if (mPressed != go)
		{
			return;
		}
		mPressed = null;
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		if (go.activeInHierarchy)
		{
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}
