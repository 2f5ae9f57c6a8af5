/*
 * Any trigger entry reports a collected item. When the manager announces it, every enabled
 * component asks its selector to remove the element from its block.
 */
using UnityEngine;

public class CollectibleComponent : MonoBehaviour
{	
	public CollectibleSelector parent;

	void OnEnable()
	{
		GameManager.CollectiblesManager.OnGotCollectible += HandleOnGotCollectible;
	}
	
	void OnDisable()
	{
		GameManager.CollectiblesManager.OnGotCollectible -= HandleOnGotCollectible;
	}
	
	void OnTriggerEnter(Collider target)
	{
		GameManager.CollectiblesManager.GotCollectible();
	}

	void HandleOnGotCollectible(int currentCollectible)
	{
		parent.DisableElement();	
	}
}
