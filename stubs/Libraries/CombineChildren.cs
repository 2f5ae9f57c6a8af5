// Stand-in for the standard-assets mesh combiner: combining meshes is rendering only, so CombineMesh does nothing.
using UnityEngine;

public class CombineChildren : MonoBehaviour
{
	public void CombineMesh()
	{
	}
}
