/*
 * Hides its whole object on enable unless texture quality is High.
 */
using UnityEngine;

public class DisableIfLow : MonoBehaviour
{
	void OnEnable()
	{
		if (TexturesManager.currentMode != TexturesManager.QualityMode.High)
		{
			this.gameObject.SetActiveRecursively(false);
		}
	}
}
