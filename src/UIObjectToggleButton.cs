/*
 * Switches between two child objects on click: when isOn, the on object shows and the off object
 * hides, and the reverse otherwise.
 */
using UnityEngine;

public class UIObjectToggleButton : MonoBehaviour
{
    public GameObject on;
    public GameObject off;

    private bool _isOn = true;

    public bool isOn
    {
        get
        {
            return _isOn;
        }
        set
        {
            // While the object is inactive only the flag changes; OnEnable applies it when the
            // object is shown again.
            _isOn = value;

            if (gameObject.active == false)
                return;

            SetMeshes();
        }
    }

    private void OnEnable()
    {
        SetMeshes();
    }

    private void OnClick()
    {
        isOn = !isOn;
    }

    private void SetMeshes()
    {
        on.SetActiveRecursively(isOn);
        off.SetActiveRecursively(!isOn);
    }
}
