/*
 * Each frame sets the global shader vector timeDisplaceNorm. Its x grows by 0.0196 per real second
 * and wraps to [0, 1) about every 51 seconds.
 */
using UnityEngine;

public class WaterShader : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void LateUpdate () 
	{
		float scroll = Time.realtimeSinceStartup * 0.01f * 2.8f ;
		
		scroll *= 0.7f; scroll %= 1f;
		
		Shader.SetGlobalVector( "timeDisplaceNorm", new Vector4( scroll, 0f, -0.09888808f, 0f ) );
	}
}
