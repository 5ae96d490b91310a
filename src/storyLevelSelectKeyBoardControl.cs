/*
 * On enable, picks the last used difficulty button, stepping down to the nearest enabled one, and
 * gives it keyboard focus.
 */
using UnityEngine;

public class storyLevelSelectKeyBoardControl : MonoBehaviour {
	public static storyLevelSelectKeyBoardControl instance;

	public GameObject[] difficultyButtons;
	int lastDifficulty;

	public myUIButtonKeys buttonKeys;
	
	void Awake(){
		instance = this;

	}

	public bool isMobile { get { return keyboardControlImprove.isMobile; } }

	void OnEnable () {
		lastDifficulty = PlayerPrefs.GetInt ("lastDifficulty");

		// A missing key reads as 0. A stored 2 with button 2 disabled and button 1 enabled selects
		// 1. Index 0 is used even when it is disabled.
		while (lastDifficulty > 0 && !difficultyButtons [lastDifficulty].GetComponent<UIButton> ().isEnabled) {
			lastDifficulty--;
		}

		if (!isMobile) {
			UICamera.selectedObject = difficultyButtons [lastDifficulty];
		}

		difficultyButtons [lastDifficulty].SendMessage ("OnKeyboardSelect", SendMessageOptions.DontRequireReceiver);
	}
}
