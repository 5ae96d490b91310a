using UnityEngine;

/// <summary>
/// Sends the run's score (with the name typed in the name panel) and the run's figures to the score
/// server stand-in.
/// </summary>
public class NetworkScores : MonoBehaviour {

	public static NetworkScores TheInstance;

	public enum leaderboardType { allTime, weekly, daily }

	/// <summary>When set (and a ServicesManager exists) the local scores window shows before a restart.</summary>
	public bool useExternalService;
	public leaderboardType typeOfLeaderboard;
	public GameObject topScoresPanel;
	public GameObject enterNamePanel;
	/// <summary>False from showEnterName until the name is sent; MovePlayer's restart waits for it.</summary>
	public bool doneSendingScore = true;

	void Awake () {
		TheInstance = this;
	}

	public void hideTopScores () {
		NGUITools.SetActive(topScoresPanel, false);
	}

	public void showEnterName () {
		doneSendingScore = false;
		NGUITools.SetActive(enterNamePanel, true);
	}

	/// <summary>Sends the name with the run's score, then hides the name panel.</summary>
	public void sendScore (string name) {
		CrossLevelVariables v = CrossLevelVariables.instance;
		ScoreServer.submitScore(v.theme, v.difficulty, v.mode, name, UpdateScore.TheInstance.currentScore);
		doneSendingScore = true;
		NGUITools.SetActive(enterNamePanel, false);
	}

	/// <summary>Sends the run's figures with the ship's row and column, unless cheating.</summary>
	public void sendGameStats (int row, int column) {
		MovePlayer p = MovePlayer.TheInstance;
		if (p.isCheating) {
			return;
		}
		CrossLevelVariables v = CrossLevelVariables.instance;
		ScoreServer.submitStats(new ScoreServer.Stats {
			causeOfDeath = p.causeOfDeath, gameTime = p.gameTime, frameRate = p.frameRate, stars = p.Stars,
			row = row, column = column, score = UpdateScore.TheInstance.currentScore,
			theme = v.theme, difficulty = v.difficulty, mode = v.mode
		});
	}

	/// <summary>An unsent name is dropped: the panel hides and nothing is waited for.</summary>
	public void quickRestart () {
		NGUITools.SetActive(enterNamePanel, false);
		doneSendingScore = true;
	}
}
