/// <summary>
/// Integer interval set in the inspector (ScoreGoal.interval).
/// </summary>
[System.Serializable]
public class Range
{
	public int min;
	public int max;
}
