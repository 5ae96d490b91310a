using UnityEngine;

/// <summary>
/// While scoring, each row the ship enters for the first time adds 10 x scoreMultiplier x multiplier;
/// after a row holding multiplierChar the multiplier goes up by one, to 5 at most (getMaxScore's rule).
/// Also counts the story ships and keeps the endless best score per theme and difficulty.
/// </summary>
public class UpdateScore : MonoBehaviour {

	public static UpdateScore TheInstance;

	public UILabel scoreLabel;
	public UILabel shipsLabel;
	public int ships = 3;
	/// <summary>
	/// Fraction of the level's maximum score lost at each story death.
	/// </summary>
	public float deathPenalty = 0.1f;

	public int shipsLeft;
	/// <summary>
	/// Set by stopScoring in endless when the run beat the best score kept.
	/// </summary>
	public bool enterName;

	public int currentScore {
		get;
		private set;
	}

	private int _multiplier;
	private int _lastRow;
	private bool _scoring;

	void Awake () {
		TheInstance = this;
	}

	void Start () {
		quickRestart();
	}

	void LateUpdate () {
		if (_scoring) {
			while (_lastRow < MovePlayer.TheInstance.Row) {
				_lastRow++;
				scoreRow(_lastRow);
			}
		}
	}

	private void scoreRow (int row) {
		DifficultySettings settings = DifficultyManager.TheInstance.currentDifficultySettings;
		setScore(currentScore + (int)(10 * settings.scoreMultiplier * _multiplier));
		string cells = GenerateCubes.TheInstance.getRow(row);
		if (cells != null && cells.Contains(settings.multiplierChar)) {
			_multiplier = Mathf.Min(5, _multiplier + 1);
		}
	}

	private void setScore (int score) {
		currentScore = score;
		if (scoreLabel != null) {
			scoreLabel.text = score.ToString();
		}
	}

	/// <summary>
	/// Rows count from the ship's row now; rows already scored never score again.
	/// </summary>
	public void startScoring () {
		_lastRow = MovePlayer.TheInstance.Row;
		_scoring = true;
	}

	/// <summary>
	/// Ends the run; in endless a score above the best kept becomes the best and sets enterName.
	/// </summary>
	public void stopScoring () {
		_scoring = false;
		if (CrossLevelVariables.instance.mode != CrossLevelVariables.gameMode.story) {
			string key = "best_" + CrossLevelVariables.instance.theme + "_" + (int)CrossLevelVariables.instance.difficulty;
			enterName = currentScore > PlayerPrefs.GetInt(key);
			if (enterName) {
				PlayerPrefs.SetInt(key, currentScore);
			}
		}
	}

	public void pauseScoring () {
		_scoring = false;
	}

	public void resumeScoring () {
		_scoring = true;
	}

	/// <summary>
	/// A story death: one ship lost, deathPenalty x levelMaxScore taken off (not below 0), multiplier back to 1.
	/// </summary>
	public void applyDeathPenalty (int levelMaxScore) {
		shipsLeft--;
		_multiplier = 1;
		setScore(Mathf.Max(0, currentScore - (int)(deathPenalty * levelMaxScore)));
	}

	public void updateShipsDisplay () {
		if (shipsLabel != null) {
			shipsLabel.text = shipsLeft.ToString();
		}
	}

	public void quickRestart () {
		_scoring = false;
		_multiplier = 1;
		enterName = false;
		shipsLeft = ships;
		setScore(0);
		updateShipsDisplay();
	}
}
