/*
 * Base screen that shows or hides its whole hierarchy. Open and Close raise events, while Hide
 * does not.
 */
using UnityEngine;
using System;

/// <summary>
/// Clase para incluir los métodos básicos para manejar pantallas del juego.
/// </summary>
public class UIScreen : MonoBehaviour 
{
    public event Action<UIScreen> OnScreenOpened;
    public event Action<UIScreen> OnScreenClosed;

    public Action OnClose;

	public virtual void Open ()
	{
		if (gameObject.active)
			return;

        gameObject.SetActiveRecursively(true);

        if (OnScreenOpened != null)
            OnScreenOpened(this);
	}
		
    public virtual void Hide()
    {
        if (gameObject.active == false)
            return;

        gameObject.SetActiveRecursively(false);
    }

	/// <summary>
	/// Returns false if the screen is already inactive. OnClose is a one-shot callback that runs
	/// after OnScreenClosed and is then cleared, so the next close needs a new one.
	/// </summary>
	public virtual bool Close()
	{	
        if (gameObject.active == false)
        return false;
		
        gameObject.SetActiveRecursively(false);
		
        if (OnScreenClosed != null)
            OnScreenClosed(this);
        if (OnClose != null)
            OnClose();
        OnClose = null;
        return true;
	}
}
