using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows on its labels the top scores of the current theme, difficulty and mode for the chosen type.
/// </summary>
public class LeaderboardsManager : MonoBehaviour {

	public static LeaderboardsManager instance;

	public enum leaderboardType { allTime, weekly, daily }

	/// <summary>One label per place, first place first.</summary>
	public UILabel[] labels = new UILabel[0];

	private leaderboardType _type;
	/// <summary>Setting it refreshes the labels.</summary>
	public leaderboardType type {
		get { return _type; }
		set {
			_type = value;
			refresh();
		}
	}

	void Awake () {
		instance = this;
	}

	/// <summary>Writes "1. name 1234" and so on; labels beyond the scores kept are blanked.</summary>
	public void refresh () {
		CrossLevelVariables v = CrossLevelVariables.instance;
		List<ScoreServer.Score> top = ScoreServer.getTopScores(v.theme, v.difficulty, v.mode, _type, labels.Length);
		for (int i = 0; i < labels.Length; i++) {
			labels[i].text = (i < top.Count) ? (i + 1) + ". " + top[i].name + " " + top[i].score : "";
		}
	}
}
