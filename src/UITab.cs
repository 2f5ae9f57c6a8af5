/*
 * Slides a tab view in or out with its TweenPosition and notifies listeners. Open plays the tween
 * forward, resets the draggable panel and raises OnTabOpened; Close plays it backward and raises
 * OnTabClosed. The tween is fetched in Awake, so Open or Close fails if called before then.
 */
using UnityEngine;
using System;

public class UITab : MonoBehaviour 
{
    public string title;
    public string Title
    {
        get { return title; }
    }

    public UIDraggablePanel dragPanel;

    public event Action<UITab> OnTabOpened;
    public event Action<UITab> OnTabClosed;

    private TweenPosition tween;

    void Awake()
    {
        tween = GetComponent<TweenPosition>();
    }

    public virtual void Open()
    {
        tween.Play(true);

        if (dragPanel != null)
        {
            dragPanel.ResetPosition();
        }

        if (OnTabOpened != null)
            OnTabOpened(this);
    }

    public virtual void Close()
    {
        tween.Play(false);

        if (OnTabClosed != null)
            OnTabClosed(this);
    }
}
