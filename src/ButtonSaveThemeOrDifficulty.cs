/*
 * Persists the current theme as "lastTheme" and the difficulty, as its int value, under
 * "lastDifficulty".
 */
using UnityEngine;

public class ButtonSaveThemeOrDifficulty : MonoBehaviour {
	
	public void saveTheme(){
		PlayerPrefs.SetString("lastTheme",CrossLevelVariables.instance.theme);
	}
	
	public void saveDifficulty(){
		PlayerPrefs.SetInt("lastDifficulty",(int)CrossLevelVariables.instance.difficulty);
	}
}
