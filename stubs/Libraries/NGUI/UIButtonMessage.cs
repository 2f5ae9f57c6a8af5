// Stand-in for NGUI 2.x UIButtonMessage: on a click (or press/release) of its object, sends functionName to target.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease
	}

	// Null means this object.
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)))
		{
			Send();
		}
	}

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick)
		{
			Send();
		}
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName))
		{
			return;
		}
		if (target == null)
		{
			target = gameObject;
		}
		if (includeChildren)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(target.transform, all);
			foreach (GameObject go in all)
			{
				go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}

	// The target and every active object below it, gathered before any is sent to.
	static void Collect(Transform t, List<GameObject> all)
	{
		if (!t.gameObject.activeInHierarchy)
		{
			return;
		}
		all.Add(t.gameObject);
		for (int i = 0; i < t.GetChildCount(); i++)
		{
			Collect(t.GetChild(i), all);
		}
	}
}
