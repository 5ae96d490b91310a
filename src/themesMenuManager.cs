/*
 * Fills the theme popup with unlocked themes and restores the last choice. When the selection
 * changes, the story and endless buttons are enabled only if the theme has an unlocked difficulty
 * for that mode, and the theme is stored in PlayerPrefs and CrossLevelVariables.
 */
using UnityEngine;
using System.Collections.Generic;

public class themesMenuManager : MonoBehaviour {
	public UIPopupList ThemePopUpList;
	public UIButton EndlessButton;
	public UIButton StoryButton;
	public UIButton[] difficultyButtons;
	buttonSetDifficulty[] difficultyButtonActions;

	List<string> themes;
	List<DifficultyManager.DifficultyLevel> unlockedDifficulties;
	int i;

	void Start () {
		// Fixed at four, so difficultyButtons must have at most four entries.
		difficultyButtonActions = new buttonSetDifficulty [4];
		for (i = 0; i < difficultyButtons.Length; i++) {
			difficultyButtonActions[i] = difficultyButtons[i].gameObject.GetComponent<buttonSetDifficulty>();
		}

		themes = levelsDataManager.instance.getUnlockedThemes ();

		foreach (string s in themes) {
			ThemePopUpList.items.Add(s);
		}

		// A saved theme is reused only if it is still in availableThemes; otherwise the first
		// popup item is used and saved.
		if (PlayerPrefs.HasKey ("lastTheme") && levelsDataManager.instance.availableThemes.Contains(PlayerPrefs.GetString("lastTheme"))) {
			ThemePopUpList.value = PlayerPrefs.GetString ("lastTheme");
		} else {
			ThemePopUpList.value = ThemePopUpList.items[0];
			PlayerPrefs.SetString ("lastTheme", ThemePopUpList.items[0]);
		}
	}

	void OnSelectionChange (string themeName) {
		// Story checks the difficulties queried with false, and endless checks those queried with
		// true.
		StoryButton.isEnabled = levelsDataManager.instance.getUnlockedDifficulties (themeName, false).Count > 0;
		EndlessButton.isEnabled = levelsDataManager.instance.getUnlockedDifficulties (themeName, true).Count > 0;

		PlayerPrefs.SetString ("lastTheme", themeName);
		CrossLevelVariables.instance.theme = themeName;


	}
}
