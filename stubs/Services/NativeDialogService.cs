// Stand-in for the platform's native dialogs: logs each message, loading indicator and review prompt.
using UnityEngine;

public class NativeDialogService : MonoBehaviour
{
	void OnEnable()
	{
		Popup.OnShowMessage += OnShowMessage;
		Popup.OnShowLoading += OnShowLoading;
		Popup.OnHideLoading += OnHideLoading;
		Popup.OnAskForReview += OnAskForReview;
	}

	void OnDisable()
	{
		Popup.OnShowMessage -= OnShowMessage;
		Popup.OnShowLoading -= OnShowLoading;
		Popup.OnHideLoading -= OnHideLoading;
		Popup.OnAskForReview -= OnAskForReview;
	}

	void OnShowMessage(string title, string message, string[] buttons)
	{
		Debug.Log("Dialog: " + title + ": " + message + " [" + string.Join("] [", buttons) + "]");
	}

	void OnShowLoading(string title, string message)
	{
		Debug.Log("Loading: " + title + ": " + message);
	}

	void OnHideLoading()
	{
		Debug.Log("Loading: hidden");
	}

	void OnAskForReview(string title, string message)
	{
		Debug.Log("Review: " + title + ": " + message);
	}
}
