/*
 * Restarts whatever tween sits on this object, playing forward, each time it is enabled.
 */
using UnityEngine;

public class EnableTween : MonoBehaviour {

	void OnEnable () {

        SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
        SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);

	}
}
