// Stand-in for NGUI 2.x UIButtonMessage: on a click of its object, sends functionName to target.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	// Null means this object.
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName))
		{
			return;
		}
		if (target == null)
		{
			target = gameObject;
		}
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
