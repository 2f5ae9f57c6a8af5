/*
 * Rescales this object once in Awake on one axis, by how far the screen's aspect ratio differs
 * from the design width and height.
 */
using UnityEngine;

public class StretchToScreenSize : MonoBehaviour {
    public bool absolute;
    public float originalWidth = 780;
    public float originalHeight = 1365;
    
    private void Awake()
    {
        float originalRatio = originalWidth / originalHeight;
        float screenRatio = ((float)Screen.width)/((float)Screen.height);

        float ratio = (screenRatio / originalRatio);
        float scaleX = 1;
        float scaleY = 1;

        // For example, a 1080x1920 screen gives 0.5625 against about 0.571, a ratio near 0.98, so
        // scaleY gets it.
        if (originalRatio < screenRatio)
        {
            scaleX = ratio;
        }
        else
        {
            scaleY = ratio;
        }

        transform.localScale = new Vector3(scaleX, scaleY, 1);
    }
}
