using UnityEngine;

public class UIOptionsTab : MonoBehaviour 
{
    public TweenPosition tween;

    private bool isOpen = false;

    private void OnDisable()
    {
        // Snaps back to the tween start when disabled, so the tab reappears closed, matching
        // isOpen.
        this.transform.localPosition = tween.from;
        this.isOpen = false;
    }
	
	// Animación en click
    public void OnClick()
    {
        // El estado es el opuesto al actual
        this.isOpen = !this.isOpen;

        // Si esta abierto, se cierra; caso contrario se abre
		tween.Play(this.isOpen);
    }
	
	// Gesto de Swipe para abrir y cerrar el panel
	private void OnSwipe(SwipeGesture gesture)
	{
		// Esto es un fix mientras no encontremos el init del GestureManager
		if (GameManager.BlockedInput)
			return;

		Vector2 p_swipeOrigin = gesture.StartPosition;
		
		// Esto es fix para evitar que el gesto se active si no se  empieza en el boton correcto
		if (p_swipeOrigin.x > Screen.width / 2 || p_swipeOrigin.y < Screen.height / 2)
			return;
		
		// Si el estado esta abierto y se hace otro swipe, se cierra el panel 
		if (gesture.Direction == FingerGestures.SwipeDirection.Left && this.isOpen)
		{
			// Direction must match the state, so a second swipe the same way does not toggle the
			// panel back.
			OnClick();
		}
		// Si el estado esta cerrado y se hace otro swipe, se abre el panel 
		else if (gesture.Direction == FingerGestures.SwipeDirection.Right && !this.isOpen)
		{
			OnClick();
		}
	}
}
