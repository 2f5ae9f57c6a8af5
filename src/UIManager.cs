/*
 * Base screen navigator that keeps a history stack of opened screens. Subclasses fill screens in
 * RegisterScreens during Awake; each registered screen is hooked so that closing it pops the
 * history, and all of them are hidden in Start. ChangeTo pushes a screen, or brings it back to the
 * top, and shows only that screen; Back shows whatever is on top of the history now;
 * OnScreenChanged reports each change by screen name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public abstract class UIManager : MonoBehaviour {

	public static event Action<string, string> OnScreenChanged;
	
	protected UIScreen lastScreen;
	protected List<UIScreen> screens;
	protected Stack<UIScreen> breadcrumb;

    protected virtual void Awake()
    {
        breadcrumb = new Stack<UIScreen>();
		screens = new List<UIScreen>();
		RegisterScreens ();
		screens.ForEach (s => s.OnScreenClosed += OnScreenClosed);
	}

	protected virtual void Start()
	{
		screens.ForEach (s => s.Hide ());
	}

    protected virtual void OnDestroy()
    {
        screens.ForEach (s => s.OnScreenClosed -= OnScreenClosed);
    }

	protected abstract void RegisterScreens ();

	protected void ChangeTo(UIScreen screen)
	{
        if (breadcrumb.Count > 0)
        {
            // The current top is recorded before the change so that Open can report where the
            // navigation came from.
            lastScreen = breadcrumb.Peek();
        }

        // Reopening a screen already in the history pops everything above it, so the screen is
        // on top again.
        if (breadcrumb.Contains(screen))
        {
            while (breadcrumb.Pop() != screen)
            {
            }
            breadcrumb.Push(screen);
        }
        else
        {
            breadcrumb.Push(screen);
        }

	    Open(screen);
	}

    /// <summary>
    /// Shows the top entry without popping it; once OnScreenClosed has popped a closed screen, that
    /// entry is the screen beneath it. An empty history does nothing.
    /// </summary>
    protected void Back()
    {
        if (breadcrumb.Count == 0)
            return;

        Open(breadcrumb.Peek());
    }
	
	protected void Exit()
	{
		Application.Quit ();
	}

	/// <summary>
	/// Hides each registered screen and then opens the target; screens that are not registered are
	/// not hidden here.
	/// </summary>
	private void Open(UIScreen screen)
	{
		foreach(var s in screens)
		{
			s.Hide();
		}

		screen.Open ();

        // Reopening the same screen raises no change event; a null lastScreen is reported as an
        // empty name.
        if (lastScreen != screen)
        {
            if (OnScreenChanged != null)
                OnScreenChanged(lastScreen ? lastScreen.name : string.Empty, screen.name);
        }
	}
	
	/// <summary>
	/// The top entry is popped whichever screen closed, because the argument is not compared with
	/// it; the popped screen becomes lastScreen.
	/// </summary>
	private void OnScreenClosed(UIScreen screen)
	{
        if (breadcrumb.Count > 0)
        {
            lastScreen = breadcrumb.Pop();
        }
	}
}
