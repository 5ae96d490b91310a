using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Progress of one story level.
/// </summary>
public class levelData {
	public bool unlocked;
	public int stars;
	public int score;
}

/// <summary>
/// Themes, their modes and difficulties, and the story progress, saved encrypted under
/// Application.persistentDataPath and read back on Awake; kept across scenes.
/// </summary>
public class levelsDataManager : MonoBehaviour {
	public static levelsDataManager instance;

	public themeMenu[] themes;
	/// <summary>
	/// Story levels per difficulty.
	/// </summary>
	public int numberOfLevels;

	/// <summary>
	/// Progress by "theme|difficulty|level".
	/// </summary>
	private Dictionary<string, levelData> levels = new Dictionary<string, levelData>();

	public List<string> availableThemes {
		get { return availableThemesManager.instance.availableThemes; }
	}

	private string filePath {
		get { return Path.Combine(Application.persistentDataPath, "levelsData"); }
	}

	void Awake() {
		instance = this;
		DontDestroyOnLoad(gameObject);
		if (File.Exists(filePath)) {
			// One line per level: theme|difficulty|level|unlocked|stars|score
			foreach (string line in Crypt.Decrypt(File.ReadAllText(filePath)).Split('\n')) {
				string[] f = line.Split('|');
				if (f.Length == 6)
					levels[f[0] + "|" + f[1] + "|" + f[2]] = new levelData { unlocked = f[3] == "1", stars = int.Parse(f[4]), score = int.Parse(f[5]) };
			}
		}
	}

	public void SaveToFile() {
		StringBuilder text = new StringBuilder();
		foreach (KeyValuePair<string, levelData> pair in levels)
			text.Append(pair.Key).Append('|').Append(pair.Value.unlocked ? 1 : 0).Append('|').Append(pair.Value.stars).Append('|').Append(pair.Value.score).Append('\n');
		File.WriteAllText(filePath, Crypt.Encrypt(text.ToString()));
	}

	public List<string> getThemes() {
		List<string> result = new List<string>();
		foreach (themeMenu t in themes)
			result.Add(t.themeName);
		return result;
	}

	public List<string> getUnlockedThemes() {
		return getThemes().FindAll(isThemeUnlocked);
	}

	/// <summary>
	/// The themes the store sells are unlocked once bought; the rest are free.
	/// </summary>
	public bool isThemeUnlocked(string theme) {
		switch (theme) {
			case "laserdance":
				return isPurchased(ServicesManager.AvoidIAP.laserDance);
			case "synthrock":
				return isPurchased(ServicesManager.AvoidIAP.synthRock);
		}
		return true;
	}

	private bool isPurchased(ServicesManager.AvoidIAP item) {
		return ServicesManager.instance != null && ServicesManager.instance.isPurchased(item);
	}

	private themeMenu getTheme(string theme) {
		foreach (themeMenu t in themes)
			if (t.themeName == theme)
				return t;
		return null;
	}

	public bool isStoryUnlocked(string theme) {
		return getTheme(theme).enableStory;
	}

	public bool isEndlessUnlocked(string theme) {
		return getTheme(theme).enableEndless;
	}

	/// <summary>
	/// The theme's enabled difficulties when the mode is enabled for it; none otherwise.
	/// </summary>
	public List<DifficultyManager.DifficultyLevel> getUnlockedDifficulties(string theme, bool endless) {
		List<DifficultyManager.DifficultyLevel> result = new List<DifficultyManager.DifficultyLevel>();
		themeMenu t = getTheme(theme);
		if (endless ? t.enableEndless : t.enableStory)
			for (int i = 0; i < t.enabledDifficulties.Length; i++)
				if (t.enabledDifficulties[i])
					result.Add((DifficultyManager.DifficultyLevel)i);
		return result;
	}

	public bool isStoryDifficultyUnlocked(string theme, DifficultyManager.DifficultyLevel difficulty) {
		return getUnlockedDifficulties(theme, false).Contains(difficulty);
	}

	/// <summary>
	/// A level not played yet is added, unlocked only when it is level 0.
	/// </summary>
	public levelData GetLevel(string theme, DifficultyManager.DifficultyLevel difficulty, int level) {
		string key = theme + "|" + difficulty + "|" + level;
		levelData data;
		if (!levels.TryGetValue(key, out data)) {
			data = new levelData { unlocked = level == 0 };
			levels[key] = data;
		}
		return data;
	}

	public int getScore(string theme, DifficultyManager.DifficultyLevel difficulty, int level) {
		return GetLevel(theme, difficulty, level).score;
	}

	public void setScore(string theme, DifficultyManager.DifficultyLevel difficulty, int level, int score) {
		GetLevel(theme, difficulty, level).score = score;
	}

	public void setStars(string theme, DifficultyManager.DifficultyLevel difficulty, int level, int stars) {
		GetLevel(theme, difficulty, level).stars = stars;
	}

	public void unlockLevel(string theme, DifficultyManager.DifficultyLevel difficulty, int level, bool unlocked) {
		GetLevel(theme, difficulty, level).unlocked = unlocked;
	}
}
