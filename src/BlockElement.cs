/*
 * Links a spawned element to its Block and to its slot in that block's spawned list.
 */
using UnityEngine;

public class BlockElement : MonoBehaviour 
{
	public Block Parent;
	public int Index;
}
