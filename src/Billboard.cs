using UnityEngine;

/// <summary>
/// Biliboard. This component orientate the parent gameobject to the camera position
/// </summary>
public class Billboard : MonoBehaviour 
{
    void OnEnable()
    {
        // Outside high-resolution mode the whole object is turned off along with this component.
        if(TexturesManager.currentMode != TexturesManager.QualityMode.High)
        {
            gameObject.SetActiveRecursively(false);
            this.enabled = false;
        }
    }

    // Update is called once per frame
    [ExecuteInEditMode]
    void Update () 
    {
        // Turns toward the main camera every frame.
        transform.LookAt (Camera.main.transform);
    }
}
