/*
 * Applies the configured game mode and clears the demo flag that trials set.
 */
using UnityEngine;

public class ButtonSetGameMode : MonoBehaviour {

	public CrossLevelVariables.gameMode mode;
	
	public void setGameMode(){
		CrossLevelVariables.instance.mode = mode;
		
		CrossLevelVariables.instance.demoMode = false;
	}
}
