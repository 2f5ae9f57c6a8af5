using System;

/// <summary>
/// Relays leaderboard calls to the platform service, which subscribes to these events.
/// </summary>
public static class Leaderboard
{
	public static event Action<string, int> OnReportScore;

	public static event Action<string> OnOpen;

	public static void ReportScore(string board, int score)
	{
		if (OnReportScore != null)
			OnReportScore(board, score);
	}

	public static void Open(string board)
	{
		if (OnOpen != null)
			OnOpen(board);
	}
}
