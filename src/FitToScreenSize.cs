/*
 * Scales the object by the screen's aspect ratio relative to 16:9 and resizes the clip range of
 * each listed panel to match, once in Awake.
 */
using UnityEngine;

public class FitToScreenSize : MonoBehaviour {

    public UIPanel[] draggablePanels;

    void Awake()
    {
        //size calc
        var widthDifferece = ((float) Screen.width/Screen.height)/1.7777778f;
        var scale = new Vector3(widthDifferece, widthDifferece, 1f);
        transform.localScale = scale;

        var normal = 150f;
        // At 4:3, widthDifferece is 0.75, so diferenceInT is 37.5: the clip height becomes 697.5
        // and its centre moves from -50 to -31.25.
        var diferenceInT = normal*(1f - widthDifferece);
        var size = new Vector4(0f, -50f + diferenceInT/2, 1365f, 660f + diferenceInT);

        foreach (UIPanel panel in draggablePanels)
        {
            panel.clipRange = size;
        }
    }
}
