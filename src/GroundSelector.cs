/*
 * Prepares a ground piece on Awake. Water grounds get the high water material; High quality merges
 * the child meshes and lower quality destroys the props; then all shaders are warmed up.
 */
using System;
using UnityEngine;

public class GroundSelector : MonoBehaviour 
{
    public GameObject props;
	
	public bool isWater;
	
	public Material waterHighMaterial;
	public GameObject waterPlane;
	
	void Awake()
	{
		if(isWater)
		{
			waterPlane.renderer.material = waterHighMaterial;
		}
		
		if (TexturesManager.currentMode == TexturesManager.QualityMode.High)
		{
			GetComponent<CombineChildren>().CombineMesh();
		}
		else
		{
			Destroy(props);
		}
		
		Shader.WarmupAllShaders();
	}

    void OnDestroy()
    {
    }

    [System.Serializable]
    public class GroundMaterial
    {
        public Material mat;
        public Texture forestTexture;
        public Texture teklaTexture;

        public void SetTeklaGround()
        {
            mat.mainTexture = teklaTexture;
        }

        public void SetForestGround()
        {
            mat.mainTexture = forestTexture;
        }
    }
}
