/*
 * Marks a spawn point in a block and names the element type spawned there.
 */
using UnityEngine;

public class ElementHotSpot : MonoBehaviour
{
	public WorldsManager.ElementType elementType;
}
