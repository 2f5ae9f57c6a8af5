/*
 * Handler that completes its collectable once a reported score reaches interval.max, with progress
 * running linearly from interval.min to interval.max.
 */
using UnityEngine;

public class ScoreGoal  : CollectableHandler
{
    public Range interval;
    
    private int score;
    
    public override float Goal
    {
        get
        {
            return interval.max;
        }
    }

	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}
    
    private void OnScoreUpdated(int newScore)
    {
        score = newScore;
        if (score >= interval.max)
        {
            collectable.OnCompleted();
        }
    }

    /// <summary>
    /// With min 0, max 500 and score 250 this gives 0.5. The value is not clamped, so a score below
    /// min gives a negative result.
    /// </summary>
    public override float Progress
    {
        get
        {
            return (float)(score - interval.min) / (interval.max - interval.min);
        }
    }
}
