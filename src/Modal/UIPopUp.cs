using UnityEngine;
using System;

/// <summary>
/// Clase para incluir los métodos mínimos necesarios para manejar una ventana modal 
/// </summary>
public class UIPopUp : MonoBehaviour
{
    public event Action<UIPopUp> OnPopUpOpened;
    public event Action<UIPopUp> OnPopUpClosed;

	// Muestra la ventana modal
	public virtual void Open ()
	{	
        // Opening an already active pop-up does nothing, so OnPopUpOpened fires once per opening.
        if (gameObject.active) 
            return;

        gameObject.SetActiveRecursively(true);

		// Evento para que se dispare cuando se muestre
        if (OnPopUpOpened != null)
            OnPopUpOpened(this);	
	}
	
	// Oculta la ventana modal
	public virtual void Hide ()
	{
        // Hide deactivates without raising OnPopUpClosed; only Close raises it.
        if (gameObject.active == false) 
            return;
		
		gameObject.SetActiveRecursively(false);
	}
	
	// Cierra las ventanas modal
	public virtual void Close() 
	{
        if (gameObject.active == false) 
            return;

        gameObject.SetActiveRecursively(false);
		
		// Evento para esperar a que se cierre
        if (OnPopUpClosed != null)
            OnPopUpClosed(this);
    }
}
