/*
 * Copies the page texture's alpha each frame onto the UILabel of every direct child. Copying stops
 * once the page reaches alpha 0 and resumes when it is nonzero again, and enabling the object
 * turns it back on.
 */
using UnityEngine;

public class UIStoryLabel : MonoBehaviour {

    [SerializeField]
    private UITexture m_page;

    private bool m_checkAlpha = true;

    public UITexture Page
    {
        get
        {
            return m_page;
        }
        set
        {
            m_page = value;
        }
    }

    private void Awake()
    {
        m_checkAlpha = true;
    }

    private void OnEnable()
    {
        m_checkAlpha = true;
    }

    private void Update()
    {
        if (m_checkAlpha)
        {
            foreach (Transform child in transform)
            {   
                UILabel label = child.gameObject.GetComponent<UILabel>();

                if (label != null)
                {
                    label.alpha = Page.alpha;
                }
            }
        }

        // The copy runs before this check, so the frame that first sees 0 still writes 0 to the
        // labels, and after resuming, the first copy comes a frame later.
        if (Page.alpha == 0  && m_checkAlpha)
        {
            m_checkAlpha = false;
        }
        else if (Page.alpha != 0 && !m_checkAlpha)
        {
            m_checkAlpha = true;
        }
    }
}
