using UnityEngine;

/*
 * switch the localization key for the label for central menu "continue" button
 * on endless mode it says "endless mode"; on story mode it says "stage *unlocked"
 */
public class SetLocalizationKeyByGameMode : MonoBehaviour {
	UILocalize localizeScript;
	public string endlessKey;
	public string levelsKey;
	string currKey;
	
	void Awake () {
		localizeScript = gameObject.GetComponent<UILocalize>();
	}

	/// <summary>
	/// Runs on every enable so the key follows the current mode; a mode matching neither case
	/// reuses the previous key.
	/// </summary>
	void OnEnable() {
		switch(CrossLevelVariables.instance.mode) {
			case CrossLevelVariables.gameMode.endless:
				currKey = endlessKey;
				break;
			case CrossLevelVariables.gameMode.story:
				currKey = levelsKey;
				break;
		}
		
		localizeScript.key = currKey;
		localizeScript.Localize();
	}
}
