/*
 * Tracks how far the player has got through an ordered list of collectables by keeping a cursor on
 * the first one not yet completed. The static accessors find the scene instance lazily and move
 * the cursor forward before returning, so callers always see a current value. When no instance
 * exists they return 0 or an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class AccumulatedManager : MonoBehaviour {
    public List<Collectable> collectables;
   
    private int index;

    private static AccumulatedManager _instance;

    public static int Index
    {
        get
        {
            if (Instance == null)
            {
                return 0;
            }
            Instance.UpdateProgress();
            return Instance.index;
        }
    }

    public static List<Collectable> Collectables
    {
        get
        {
            if (Instance == null)
            {
                return new List<Collectable>();
            }
            Instance.UpdateProgress();
            return Instance.collectables;
        }
    }

    private static AccumulatedManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (AccumulatedManager)FindObjectOfType(typeof(AccumulatedManager));
            }
            return _instance;
        }
    }

    void Awake()
    {      
        index = 0; 
    }
    
    void Start() 
    {
        UpdateProgress();
    }  
    
    /// <summary>
    /// Scans forward from the current cursor and stops at the first incomplete entry. With flags
    /// [true, true, false] and index 0, index becomes 2. If every entry from the cursor on is
    /// complete, the index keeps its old value.
    /// </summary>
    private void UpdateProgress()
    {
        for (int i = index; i < collectables.Count; i++)
        {
            if (collectables[i].Completed)
            {
                continue;
            }
            index = i;
            break;
        }
    }

}
