// Stand-in for the platform leaderboard service: keeps the best score reported per board and shows it when the board is opened.
using System.Collections.Generic;
using UnityEngine;

public class LeaderboardService : MonoBehaviour
{
	Dictionary<string, int> best = new Dictionary<string, int>();

	void OnEnable()
	{
		Leaderboard.OnReportScore += OnReportScore;
		Leaderboard.OnOpen += OnOpen;
	}

	void OnDisable()
	{
		Leaderboard.OnReportScore -= OnReportScore;
		Leaderboard.OnOpen -= OnOpen;
	}

	void OnReportScore(string board, int score)
	{
		Debug.Log("Leaderboard " + board + ": reported " + score);
		int old;
		if (!best.TryGetValue(board, out old) || score > old)
		{
			best[board] = score;
		}
	}

	void OnOpen(string board)
	{
		int score;
		Debug.Log(best.TryGetValue(board, out score) ? "Leaderboard " + board + ": best " + score : "Leaderboard " + board + ": no score");
	}
}
