/*
 * Bends space into a quadratic drop with distance along z from a reference transform, and offers
 * picking that follows the same bend. Each LateUpdate, and in the editor from OnDrawGizmos, the
 * camera's projection and a packed parameter matrix are set as global shader matrices. Static
 * Raycast and GetCollisionPoint go through one shared instance and march along the ray in fixed
 * steps, offsetting each sample by EvalEquation.
 */
using UnityEngine;
using System.Collections.Generic;

public class CurveComponent : MonoBehaviour
{
    public bool UpdateEditorViewport = true;
    public Camera rayCamera;
    public Transform transformReference;
    public float curvature = 1.0f;
    public float curvatureStartingPoint = 0.0f;
    
    private Matrix4x4 ShaderParameter;
    /// <summary>
    /// Shared instance used by the static methods. Awake sets it, so if there are several
    /// components the last one awakened wins.
    /// </summary>
    private static CurveComponent _instance;

    private Vector3 debugPtn;
    private List<Vector3> linesDebug = new List<Vector3>();
    
    private static CurveComponent Instance
    {
        get
        {
            // Falls back to a scene search when no instance has awakened yet. It stays null if
            // there is none, and the static methods check for that case.
            if (_instance == null)
                _instance = (CurveComponent)FindObjectOfType(typeof(CurveComponent));
            
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }
    
    void LateUpdate()
    {
        SetShaderProjectionMatrix();
        SetShaderParams();
    }

    public static bool Raycast(Ray ray, out RaycastHit hitInfo, int layerMask)
    {
        if (Instance == null)
        {
            Debug.Log("Curve Camera not loaded.");
            hitInfo = new RaycastHit();
            return false;
        }
        
        return Instance._raycast(ray, out hitInfo, layerMask);
    }

    public static bool Raycast(Vector3 screenPoint, out RaycastHit hitInfo, int layerMask)
    {
        if (Instance == null)
        {
            Debug.Log("Curve Camera not loaded.");
            hitInfo = new RaycastHit();
            return false;
        }

        return Instance._raycast(Instance.rayCamera.ScreenPointToRay(screenPoint), out hitInfo, layerMask);
    }
        
    public static bool GetCollisionPoint(Vector3 input, out Vector3 output)
    {
        output = Vector3.zero;
        if (Instance == null)
        {
            Debug.Log("Curve Camera not loaded.");
            return false;
        }
        return Instance.GetCollisionPoint(Instance.rayCamera.ScreenPointToRay(input), out output);
    }

    private void SetShaderProjectionMatrix()
    {
        if (rayCamera == null)
            return;
        
        Shader.SetGlobalMatrix("curve_proj", rayCamera.projectionMatrix);
    }
    
    private void SetShaderParams()
    {
        if (rayCamera == null || transformReference == null)
            return;
        
        // Row 0 packs the reference position in camera space, with curvature in w. Row 1 holds the
        // view matrix's second column, with the starting distance in w. Rows 2 and 3 hold its
        // third and first columns.
        Matrix4x4 LookingTo = rayCamera.worldToCameraMatrix;
        Vector3 refCenter = LookingTo.MultiplyPoint(transformReference.position);
        ShaderParameter.SetRow(0, new Vector4(refCenter.x, refCenter.y, refCenter.z, curvature));
        Vector4 upColumn = LookingTo.GetColumn(1);
        ShaderParameter.SetRow(1, new Vector4(upColumn.x, upColumn.y, upColumn.z, curvatureStartingPoint));
        ShaderParameter.SetRow(2, LookingTo.GetColumn(2));
        ShaderParameter.SetRow(3, LookingTo.GetColumn(0));
        Shader.SetGlobalMatrix("curve_param", ShaderParameter);
    }
    
    /// <summary>
    /// Bend height for a distance along z: zero up to curvatureStartingPoint, then the squared
    /// excess times curvature. With start 2 and curvature 0.5, dst 6 gives (6-2)^2*0.5 = 8, and dst
    /// 1 gives 0.
    /// </summary>
    private float EvalEquation(float dst)
    {
        dst -= curvatureStartingPoint;
        if (dst > 0.0f)
        {
            return dst*dst * curvature;
        }
        else {
            return 0.0f;
        }
    }

    private bool GetCollisionPoint(Ray ray, out Vector3 ptnOut)
    {
        //calculo la proyeccion sobre el plano XZ
        float dst_xz; 
        // Starts where the ray meets the flat plane y = 0. If the ray is parallel to it or points
        // away, no point is returned.
        Plane plane_xz = new Plane(Vector3.up, Vector3.zero);
        if (plane_xz.Raycast(ray, out dst_xz))
        {
            Vector3 center = transformReference.position;
            Vector3 ptnProy = dst_xz * ray.direction + ray.origin;
            float step = 0.2f;
            int stepCount = 200;
            // Walks forward 0.2 units at a time for at most 200 steps (40 units). It stops once
            // the sample is no more than 0.02 above the downward-bent surface at its z distance
            // from the reference.
            for (; stepCount > 0; stepCount--)
            {
                float dstToCenter = Mathf.Abs(ptnProy.z - center.z);
                float hCrossed = -EvalEquation(dstToCenter);
                
                if (ptnProy.y - hCrossed <= 0.02f)
                {
                    // The found point is flattened back to y = 0, so callers get a flat-world
                    // position.
                    ptnProy.y = 0.0f;
                    ptnOut = ptnProy;
                    return true;
                }
                else
                {
                    ptnProy += ray.direction * step;
                }
            }
        }
        
        ptnOut = Vector3.zero;
        return false;
    }
    
    private bool _raycast(Ray ray, out RaycastHit hitInfo, int layerMask)
    {
        Vector3 center = transformReference.position;
        Vector3 prevOrigin = ray.origin;
        // Each sample is raised by the bend at its z distance. A linecast between consecutive
        // raised points then follows the curve rather than the straight ray.
        Vector3 prevOriginSkewed = prevOrigin;
        prevOriginSkewed.y += EvalEquation(Mathf.Abs(prevOriginSkewed.z - center.z));
        
        float roundOffset = 0.2f;
        // 300 segments of 0.2 give a 60-unit reach, and the first segment that hits a collider
        // ends the search.
        int counter = 300;
        
        for (int i = 0; i < counter; i++)
        {
            Vector3 currOrigin = prevOrigin + ray.direction * roundOffset;
            Vector3 currOriginSkewed = currOrigin;
            currOriginSkewed.y += EvalEquation(Mathf.Abs(currOriginSkewed.z - center.z));

            if (Physics.Linecast(prevOriginSkewed, currOriginSkewed, out hitInfo))
            {
                // Kept only for the gizmo sphere drawn in OnDrawGizmos.
                debugPtn = hitInfo.point;
                return true;
            }
            
            prevOrigin = currOrigin;
            prevOriginSkewed = currOriginSkewed;
        }
        
        hitInfo = new RaycastHit();
        return false;
    }
    
    void OnDrawGizmos()
    {
        if (!UpdateEditorViewport)
            return;
        
        // Setting the shader globals here lets the editor view update outside play mode, where
        // LateUpdate does not run.
        if (this.gameObject.active)
        {
            SetShaderProjectionMatrix();
            SetShaderParams();
        }

        // Stored points are drawn as consecutive pairs; an odd trailing point is skipped.
        for (int i = 1; i < linesDebug.Count; i += 2)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(linesDebug[i-1], linesDebug[i]);
        }
        Gizmos.DrawSphere(debugPtn, 0.2f);

        if (transformReference == null || rayCamera == null)
            return;

        #region DEBUG Curve Visualization
        Vector3 center = transformReference.position;
        // Draws 32 segments of length 2 covering z from -32 to +32 around the reference. Green
        // segments have the downward bend applied; blue segments are back on the flat line.
        for (int y = 0; y < 1; y++)
        {
            for (int x = -16; x < 16; x++)
            {
                Vector3 p0 = center + new Vector3(y, 0, x + 1) * 2;
                Vector3 p1 = center + new Vector3(y, 0, x) * 2;
                
                float d0 = Mathf.Abs(p0.z - center.z);
                float d1 = Mathf.Abs(p1.z - center.z);

                p0.y -= EvalEquation(d0);
                p1.y -= EvalEquation(d1);
                
                Gizmos.color = Color.green;
                Gizmos.DrawLine(p0, p1);
                
                Gizmos.color = Color.blue;
                p0.y += EvalEquation(d0);
                p1.y += EvalEquation(d1);
                Gizmos.DrawLine(p0, p1);
            }
        }
        
        #endregion
        
        #region DEBUG Raycast
        Vector3 origin = rayCamera.transform.position;
        Vector3 dir = rayCamera.transform.forward;
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(origin, 0.2f);
        Gizmos.DrawRay(origin, dir * 100);
        
        // Mirrors GetCollisionPoint for the camera's forward ray, but with 100 steps. It draws
        // each red sample and the blue surface point below it.
        float dst;
        Plane p = new Plane(Vector3.up, Vector3.zero);
        if (p.Raycast(new Ray(origin, dir), out dst))
        {
            Vector3 ptnProy = dst * dir + origin;
            float step = 0.2f;
            for (int i = 100; i > 0; i--)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawSphere(ptnProy, 0.2f);
                
                float dstToCenter = Mathf.Abs(ptnProy.z - center.z);
                float hCrossed = -EvalEquation(dstToCenter);
                Vector3 tmpPtn = ptnProy;
                tmpPtn.y = hCrossed;
                
                Gizmos.color = Color.blue;
                Gizmos.DrawSphere(tmpPtn, 0.2f);
                
                if (ptnProy.y - hCrossed <= 0.02f)
                {
                    break;
                }
                else
                {
                    ptnProy += dir * step;
                }
            }
            ptnProy.y = 0;
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(ptnProy, 0.2f);
        }
        
        // Magenta marks the camera position raised by the bend, as _raycast does for its first
        // sample.
        float offsetDst = Mathf.Abs(origin.z - center.z);
        origin.y += EvalEquation(offsetDst);
        Gizmos.color = Color.magenta;
        Gizmos.DrawSphere(origin, 0.2f);
        #endregion
    }
}
