/*
 * Shows a single popup in the scene with a title and description, optionally translated through
 * Localization, and can freeze game time while it is open. Awake hides the popup. ShowPopup fills
 * the labels and shows it, and ButtonClicked hides it, restores time and runs the stored close
 * callback.
 */
using UnityEngine;

public class UIPopup : MonoBehaviour {

    public UILabel titleLabel;
    public UILabel descLabel;

    public bool pauseTime = false;

    System.Action closeCallback;

    static UIPopup _instance;

    static UIPopup Instance {
        get {
            if(_instance == null) {
                _instance = (UIPopup)FindObjectOfType(typeof(UIPopup));
            }
            return _instance;
        }
    }

    void Awake() {
        _instance = this;
        gameObject.SetActiveRecursively(false);
    }

    public static void ShowPopup(string title, string message, bool localized, System.Action closeCallback = null) {

        if(Instance == null) return;

        // Replaces any callback from a popup that is still open, so only the latest one runs on
        // close.
        Instance.closeCallback = closeCallback;

        Instance.titleLabel.text = (localized) ? Localization.instance.Get(title) : title;

        Instance.descLabel.text = (localized) ? Localization.instance.Get(message) : message;

        Instance.gameObject.SetActiveRecursively(true);

        // A Time.timeScale of 0 stops scaled time until ButtonClicked sets it back to 1.
        if(Instance.pauseTime) Time.timeScale = 0.0f;
    }

    void ButtonClicked() {
        if(Instance == null) return;
        gameObject.SetActiveRecursively(false);
        if(pauseTime) Time.timeScale = 1.0f;

        // The callback runs after time is restored, so it can start timed actions. It is cleared
        // first, so a popup it opens keeps its own callback.
        System.Action callback = closeCallback;
        closeCallback = null;
        if(callback != null) callback();
    }
}
