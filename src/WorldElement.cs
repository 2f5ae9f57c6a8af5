/*
 * Shows one of three world variants of a block element: for the current world on enable, and again
 * whenever Block.ChangeWorldObjects calls selectWorldObject.
 */
using UnityEngine;

public class WorldElement : BlockElement 
{
    public GameObject forest;
    public GameObject thekla;
	public GameObject pond;
	
	GameObject currentActive;

	void OnEnable()
	{
		selectWorldObject(GameManager.WorldsManager.CurrentWorld);	
	}
	
	void OnDisable()
	{
	}

    public void selectWorldObject(WorldsManager.Worlds _world)
    {
        if (currentActive != null)
        {
            currentActive.SetActiveRecursively(false);
        }

        // Forest and Thekla map to their own objects, and any other world, Pond included, gets the
        // pond object. The previous choice has already been hidden above.
        if (_world == WorldsManager.Worlds.Forest)
        {
            currentActive = forest;
        }
        else if (_world == WorldsManager.Worlds.Thekla)
        {
            currentActive = thekla;
        }
        else
        {
            currentActive = pond;
        }
		
		if ( !currentActive.active )
		{
			currentActive.SetActiveRecursively(true);
		}
    }
	
    private void OnWorldChange(WorldsManager.Worlds _newWorld)
    {
		Debug.Log("OnWorldChange: " + _newWorld);
        currentActive.SetActiveRecursively(false);

        selectWorldObject(_newWorld);
    }
}
