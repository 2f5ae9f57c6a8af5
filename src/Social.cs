/*
 * Relays the opening and closing of a social panel between game code and whichever listener
 * handles OnOpen and OnClose.
 */
using UnityEngine;

public class Social : MonoBehaviour {

    public static System.Action<string> OnOpen;
    public static System.Action OnClose;

    static Social _instance;
    static Social Instance {
        get {
            if(_instance == null) {
                _instance = (Social)FindObjectOfType(typeof(Social));
            }
            return _instance;
        }
    }
    
    public static void Show(string callPoint) {
        if(Instance == null) return;
        if(OnOpen != null) OnOpen(callPoint);
    }

    /// <summary>
    /// Unlike Show, this raises OnClose even when no Social exists in the scene.
    /// </summary>
    public static void IsClosed() {
        if(OnClose != null) OnClose();
    }
}
