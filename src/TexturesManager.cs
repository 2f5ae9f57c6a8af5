/*
 * Picks a quality level at startup from system memory, and can rebind materials to same-named
 * textures loaded from a Resources path.
 */
using UnityEngine;
using System.Collections.Generic;

public class TexturesManager : MonoBehaviour 
{
	public enum QualityMode {High, Low};

	private Dictionary<string,Texture> currentTextures;
	public List<Material> materials = new List<Material>();

	public int maxMemorySize = 400;//en mb
			
	public static QualityMode currentMode = QualityMode.High;
	#region mon
	void Awake()
	{
		currentTextures = new Dictionary<string, Texture>();

		int memorySize = SystemInfo.systemMemorySize;

		Debug.Log("memorySize: "+ memorySize);

		// systemMemorySize is in megabytes. With the default 400, a device reporting 512 gets
		// level 1 and High mode, while exactly 400 gets level 0 and Low.
		if(memorySize > maxMemorySize)
		{
			Debug.Log("Loading HighTextures");

			QualitySettings.SetQualityLevel(1, true);
			currentMode = QualityMode.High;
		}
		else
		{
			Debug.Log("Loading LowTextures");

			QualitySettings.SetQualityLevel(0, true);
			currentMode = QualityMode.Low;
		}
	}

	void OnDestroy()
	{

	}
	#endregion
	#region protected
	void LoadCorrectTextures(string _pathToLoad)
	{
		Object[] result = Resources.LoadAll(_pathToLoad);

		for (int i = 0; i < result.Length; i++)
		{
			MonoBehaviour.print(result[i].name);

			// Dictionary.Add throws on a name that is already present, including one kept from an
			// earlier call. Assets that are not textures are stored as null.
			currentTextures.Add(result[i].name,result[i] as Texture);
		}

		for (int i = 0; i < materials.Count; i++) 
		{
			// The lookup key is the material name up to its first '$', or the whole name if there
			// is none.
			string textureName = materials[i].name.Split('$')[0];

			MonoBehaviour.print("textureName: "+textureName);

			if(currentTextures.ContainsKey(textureName))
				materials[i].mainTexture = currentTextures[textureName];
			else
				Debug.LogError("Texture "+textureName+" not found in resources.");
		}
	}
	#endregion
}
