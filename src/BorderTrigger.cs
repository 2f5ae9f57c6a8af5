/*
 * The trigger's own name serves as a direction: ViewCollider entering asks the parent block for a
 * new block that way, and Bottom entering the Front trigger removes the block.
 */
using UnityEngine;

public class BorderTrigger : MonoBehaviour 
{
	public Block parentBlock;
	
	int rightLayer;
	int leftLayer;
	void OnTriggerEnter(Collider target)
	{
		if(target.name == "ViewCollider")
		{
			parentBlock.CreateNewBlock(name);
		}
		else if(target.name == "Bottom" && name == "Front")
		{
			parentBlock.RemoveMe();
		}
	}	
	void OnTriggerExit(Collider target)
	{
	}
}
