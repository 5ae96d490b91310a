// Stand-in for the game's online score server: not the real service. It keeps what is sent in memory
// and answers leaderboards from that.
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Keeps the scores (with names) and run statistics sent this session, and answers the top scores.
/// </summary>
public static class ScoreServer {

	/// <summary>A score as sent, with the time it arrived.</summary>
	public class Score {
		public string theme;
		public DifficultyManager.DifficultyLevel difficulty;
		public CrossLevelVariables.gameMode mode;
		public string name;
		public int score;
		public DateTime time;
	}

	/// <summary>A run's figures as NetworkScores.sendGameStats sends them.</summary>
	public class Stats {
		public MovePlayer.deadBy causeOfDeath;
		public float gameTime;
		public int frameRate;
		public int stars;
		public int row;
		public int column;
		public int score;
		public string theme;
		public DifficultyManager.DifficultyLevel difficulty;
		public CrossLevelVariables.gameMode mode;
	}

	public static readonly List<Score> scores = new List<Score>();
	public static readonly List<Stats> stats = new List<Stats>();

	public static void submitScore (string theme, DifficultyManager.DifficultyLevel difficulty, CrossLevelVariables.gameMode mode, string name, int score) {
		scores.Add(new Score { theme = theme, difficulty = difficulty, mode = mode, name = name, score = score, time = DateTime.Now });
	}

	public static void submitStats (Stats runStats) {
		stats.Add(runStats);
	}

	/// <summary>
	/// The best count scores of that leaderboard, best first: weekly keeps those sent in the last 7
	/// days, daily in the last day.
	/// </summary>
	public static List<Score> getTopScores (string theme, DifficultyManager.DifficultyLevel difficulty, CrossLevelVariables.gameMode mode, LeaderboardsManager.leaderboardType type, int count) {
		TimeSpan window = type == LeaderboardsManager.leaderboardType.daily ? TimeSpan.FromDays(1)
			: type == LeaderboardsManager.leaderboardType.weekly ? TimeSpan.FromDays(7) : TimeSpan.MaxValue;
		return scores.Where(s => s.theme == theme && s.difficulty == difficulty && s.mode == mode && DateTime.Now - s.time <= window)
			.OrderByDescending(s => s.score).Take(count).ToList();
	}

	/// <summary>Forgets everything kept.</summary>
	public static void clear () {
		scores.Clear();
		stats.Clear();
	}
}
