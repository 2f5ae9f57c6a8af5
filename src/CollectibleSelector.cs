/*
 * When a spawned element is enabled, shows the collectible model chosen by
 * CollectiblesManager.CurrentCollectible, and removes itself from its Block through Index.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectibleSelector : BlockElement
{
	public List<GameObject> collectibles;

	public GameObject effect;
	
	private bool fisrtEnable = true;

	void OnEnable()
	{
		// The first enable shows nothing. On later ones, CurrentCollectible 2 with three models
		// shows the third model and the effect, then reports the creation.
		if ( fisrtEnable )
		{
			fisrtEnable = false;
			return;
		}
		
		int collectibleIndex = GameManager.CollectiblesManager.CurrentCollectible;
		// An out-of-range number is logged, and nothing is shown.
		if (collectibleIndex < 0 || collectibleIndex >= collectibles.Count)
		{
			Debug.LogError("Invalid collectible number: " + collectibleIndex);
			return;
		}
		
		enabled = true;
		collectibles[collectibleIndex].SetActiveRecursively(true);
		effect.SetActiveRecursively(true);
		collectibles[collectibleIndex].GetComponent<CollectibleComponent>().parent = this;
		GameManager.CollectiblesManager.CollectibleCreated();
	}

	public void DisableElement()
	{
		Parent.DisableElement(Index);
	}
}
