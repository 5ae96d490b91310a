using UnityEngine;

/// <summary>
/// Loads scenes, showing the loading panel while it does when asked; kept across scenes.
/// </summary>
public class loadingScreen : MonoBehaviour {
	public static loadingScreen instance;

	public GameObject loadingPanel;

	void Awake() {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// isGameLevel tells a game level (true) from the menu (false).
	/// </summary>
	public void loadLevel(string levelName, bool showLoading, bool isGameLevel) {
		NGUITools.SetActive(loadingPanel, showLoading);
		Application.LoadLevel(levelName);
		NGUITools.SetActive(loadingPanel, false);
	}

	public void loadLevel(int levelIndex, bool showLoading, bool isGameLevel) {
		NGUITools.SetActive(loadingPanel, showLoading);
		Application.LoadLevel(levelIndex);
		NGUITools.SetActive(loadingPanel, false);
	}
}
