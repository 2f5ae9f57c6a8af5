/*
 * Starts an in-app purchase restore when clicked, blocking the GUI camera and showing a loading
 * popup until a completion or failure event arrives. Both handlers unblock the camera, hide the
 * loader and show a localized result popup. The subscriptions made in Awake are removed in
 * OnDestroy.
 */
using UnityEngine;

public class UIStoreRestoreButton : MonoBehaviour {
	void Awake() {
		InAppPurchase.OnRestoreCompleted += OnRestoreCompleted;
		InAppPurchase.OnRestoreFailed += OnRestoreFailed;
	}
	
	void OnClick() {
		InAppPurchase.Restore();
		GameManager.BlockGUICamera(true);
		Popup.ShowLoading(Localization.instance.Get("storeLoading"), Localization.instance.Get("storeProcessing"));
	
	
	}
	
	void OnDestroy() {
		InAppPurchase.OnRestoreCompleted -= OnRestoreCompleted;
		InAppPurchase.OnRestoreFailed -= OnRestoreFailed;
	}
	
	private void OnRestoreCompleted() {
		GameManager.BlockGUICamera(false);
		Popup.HideLoading();
		UIPopup.ShowPopup(Localization.instance.Get("storeSuccess"), Localization.instance.Get("storePurchaseCompleted"), false, null);
	}
	
	private void OnRestoreFailed() {
		GameManager.BlockGUICamera(false);
		Popup.HideLoading();
		UIPopup.ShowPopup(Localization.instance.Get("storeWarning"), Localization.instance.Get("storeRestoreFailed"), false, null);
	}
}
