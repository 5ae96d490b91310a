/*
 * Starts a trial: endless mode with the demo flag on and demoDifficulty (medium unless changed),
 * then loads the resulting level through the loading screen.
 */
using UnityEngine;

public class ButtonTry : MonoBehaviour {

	public DifficultyManager.DifficultyLevel demoDifficulty = DifficultyManager.DifficultyLevel.medium;
	
	public void startTrial(){
		CrossLevelVariables.instance.mode = CrossLevelVariables.gameMode.endless;
		CrossLevelVariables.instance.demoMode = true;
		
		CrossLevelVariables.instance.difficulty = demoDifficulty;
		
		loadingScreen.instance.loadLevel(CrossLevelVariables.instance.getLevelString(),true,true);
	}
}
