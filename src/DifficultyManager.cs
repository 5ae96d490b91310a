using UnityEngine;

/// <summary>
/// Gives the level the settings of the chosen difficulty and keeps their resources loaded while the level lives.
/// </summary>
public class DifficultyManager : MonoBehaviour {
	public static DifficultyManager TheInstance;

	public enum DifficultyLevel { easy, medium, hard, extreme }

	/// <summary>
	/// One per difficulty, in DifficultyLevel order.
	/// </summary>
	public DifficultySettings[] difficultySettings;
	public bool flipOddTiles;

	private DifficultySettings loadedSettings;

	public DifficultyLevel currentDifficulty {
		get { return CrossLevelVariables.instance.difficulty; }
	}

	public DifficultySettings currentDifficultySettings {
		get { return difficultySettings[(int)currentDifficulty]; }
	}

	void Awake() {
		TheInstance = this;
		loadedSettings = currentDifficultySettings;
		loadedSettings.loadResources();
	}

	void OnDestroy() {
		loadedSettings.unloadResources();
	}
}
