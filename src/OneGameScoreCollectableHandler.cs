/*
 * Handler whose goal is a score reached within one game. Each GameCycle game load resets the
 * running count to 0. Remaining is score minus count, so with score 1000 and count 800 it is 200.
 */
using UnityEngine;

public class OneGameScoreCollectableHandler : CollectableHandler {

    public int score;
    public int remainingScoreToNotification;
    private int count;
    
    public override float Goal
    {
        get
        {
            return score;
        }
    }

    /// <summary>
    /// Subscribed in Awake rather than OnEnable, so the reset happens even while the handler is
    /// disabled.
    /// </summary>
    void Awake()
    {
        GameCycle.OnGameLoaded += OnGameLoaded;
    }

    void OnDestroy()
    {
        GameCycle.OnGameLoaded -= OnGameLoaded;
    }
    
    void OnEnable()
    {
    }
    
    void OnDisable()
    {
    }

    private void OnGameLoaded()
    {
        Debug.Log("[OneGameScoreCollectableHandler] OnGameLoaded");
        count = 0;
    }

    private int Remaining()
    {
        return score - count;
    }
}
