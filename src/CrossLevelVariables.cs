using UnityEngine;

/// <summary>
/// The player's choices carried from the menu into a level and back; kept across scenes.
/// </summary>
public class CrossLevelVariables : MonoBehaviour {
	public static CrossLevelVariables instance;

	/// <summary>
	/// quick is the name the level uses for endless; both are the same mode.
	/// </summary>
	public enum gameMode { story, endless, quick = endless }

	public string theme = "default";
	public DifficultyManager.DifficultyLevel difficulty;
	public gameMode mode;
	public bool demoMode;
	public int storyLevelNumber;
	public TabManager.menuPages menuEntryPage;
	public bool additionalEffects;
	public string defaultShipName;

	/// <summary>
	/// The ship last chosen in the ship menu, or defaultShipName when none was chosen yet.
	/// </summary>
	public string shipName {
		get { return PlayerPrefs.HasKey("lastShip") ? PlayerPrefs.GetString("lastShip") : defaultShipName; }
	}

	void Awake() {
		instance = this;
		DontDestroyOnLoad(gameObject);
		additionalEffects = PlayerPrefs.GetInt("additionalEffects") == 1;
	}

	/// <summary>
	/// One level scene per theme holds every difficulty and mode, so the scene is named by the theme.
	/// </summary>
	public string getLevelString() {
		return theme;
	}
}
