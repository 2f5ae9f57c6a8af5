// Integer interval set in the inspector (ScoreGoal.interval).
[System.Serializable]
public class Range
{
	public int min;
	public int max;
}
