/*
 * Exposes a static OnColliderHit callback fed by CurveComponent's curved raycast. CheckRaycast
 * casts from the current mouse position and raises the callback only on a hit when there is a
 * subscriber. Instance is set in Awake or found in the scene.
 */
using UnityEngine;

public class CurveTapHelper : MonoBehaviour
{
    public static System.Action<RaycastHit> OnColliderHit;

    static CurveTapHelper _instance;

    private bool validCollision;
    private RaycastHit ResultRaycastHit;
    
    static CurveTapHelper Instance
    {
        get
        {
            if (_instance == null)
                _instance = (CurveTapHelper)FindObjectOfType(typeof(CurveTapHelper));
            
            return _instance;
        }
    }
    
    void Awake()
    {
        _instance = this;
    }

    private void CheckRaycast(Vector3 screenPoint)
    {
        validCollision = CurveComponent.Raycast (Input.mousePosition, out ResultRaycastHit , 0);

				if (validCollision&& OnColliderHit != null)
        	OnColliderHit(ResultRaycastHit);
    }

}
