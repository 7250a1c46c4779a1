// Stand-in for the dreamlo online leaderboard: the server is kept in memory, one static store
// shared by every instance (so it outlives scenes), holding each player's best score per board.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class dreamloLeaderBoard : MonoBehaviour {
	[Serializable]
	public struct Score {
		public string playerName;
		public int score;
	}

	static readonly Dictionary<string, Dictionary<string, int>> boards = new Dictionary<string, Dictionary<string, int>>();
	List<Score> loaded = new List<Score>();

	// Keeps the higher of the player's stored and new score on board `code`.
	public void AddScore (string playerName, int totalScore, string code) {
		Dictionary<string, int> board;
		if (!boards.TryGetValue(code, out board)) boards[code] = board = new Dictionary<string, int>();
		int best;
		if (!board.TryGetValue(playerName, out best) || totalScore > best) board[playerName] = totalScore;
	}

	public void LoadScores (string code) {
		Dictionary<string, int> board;
		loaded = boards.TryGetValue(code, out board)
			? board.Select(p => new Score { playerName = p.Key, score = p.Value }).ToList()
			: new List<Score>();
	}

	public bool HighScoresExist () { return loaded.Count > 0; }

	public List<Score> ToListHighToLow () { return loaded.OrderByDescending(s => s.score).ToList(); }
}
