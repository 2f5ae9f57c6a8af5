using UnityEngine;

/// <summary>
/// Clase base para la lista de misiones y logros
/// </summary>
public abstract class UIList : MonoBehaviour
{
    public UIDraggablePanel panel;
    public UIGrid grid;
    public string title;

    // Returns the title of the list
    public string Title
    {
        get { return title; }
    }
	
    // Reposiciona la lista
    public void Reposition() 
    {
        // The grid is laid out first so the panel resets against the new item positions.
        grid.Reposition();
        panel.ResetPosition();
    }
	
	/// <summary>
	/// Inicialización de cada uno de los items
	/// </summary>
    protected void Init(GameObject go)
    {
        // Items get unit scale and zero position here; Reposition places them. Every item is named
        // "Item".
        go.transform.parent = grid.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.name = "Item";
    }
}
