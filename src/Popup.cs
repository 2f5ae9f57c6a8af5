/*
 * Raises UI events for message, loading and review popups, and routes button presses back to the
 * caller's callbacks. ShowMessage stores the buttons by title and sends only the titles out. The
 * UI later calls ButtonClicked with a title, which looks up that button and runs its callback.
 * Each new message replaces the stored buttons, so only the latest message's buttons respond.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Popup : MonoBehaviour {

    public class Button {
        string title;
        System.Action callback;
        public Button(string title, System.Action callback) {
            this.title = title;
            this.callback = callback;
        }

        public string Title { get { return title; } }
        public System.Action Callback { get { return callback; } }
    }

    public static event System.Action<string, string, string[]> OnShowMessage;
    public static event System.Action<string, string> OnShowLoading;
    public static event System.Action OnHideLoading;
    public static event System.Action<string, string> OnAskForReview;

    Dictionary<string, Button> buttons;

    static Popup _instance;
    static Popup Instance {
        get {
            if(_instance == null) {
                _instance = (Popup)FindObjectOfType(typeof(Popup));
            }
            return _instance;
        }
    }

    void Awake() {
        _instance = this;
    }

    public static void ShowMessage(string title, string message, string buttonTitle) {
        if(Instance == null) return;
        // A null callback means ButtonClicked runs nothing for this button.
        ShowMessage(title, message, new List<Button> { new Button(buttonTitle, null) });
    }
    public static void ShowMessage(string title, string message, Button button) {
        if(Instance == null) return;
        ShowMessage(title, message, new List<Button> { button });
    }
    public static void ShowMessage(string title, string message, List<Button> buttons) {
        if(Instance == null) return;

        // ToDictionary throws on two buttons with the same title, so titles must be distinct.
        // Dictionary key order is not guaranteed to match the list order.
        Instance.buttons = buttons.ToDictionary(b => b.Title, b => b);
        if(OnShowMessage != null) OnShowMessage(title, message, Instance.buttons.Keys.ToArray());
    }

    //-------------------------------------------------------------------------
    // Loading popup.
    //-------------------------------------------------------------------------

    public static void ShowLoading(string title, string message) {
        if(Instance == null) return;
        if(OnShowLoading != null) OnShowLoading(title, message);
    }

    public static void HideLoading() {
        if(Instance == null) return;
        if(OnHideLoading != null) OnHideLoading();
    }

    //-------------------------------------------------------------------------
    // AskForReview popup.
    //-------------------------------------------------------------------------

    public static void AskForReview(string title, string message) {
        if(Instance == null) return;
        if(OnAskForReview != null) OnAskForReview(title, message);
    }

    public static void ButtonClicked(string title) {
        Button button;
        // Needs a prior ShowMessage, because buttons is null until then; a title not in the latest
        // message is ignored.
        if(Instance == null || !Instance.buttons.TryGetValue(title, out button)) return;
        if(button.Callback != null) button.Callback(); 
    }
}
