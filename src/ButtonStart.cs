/*
 * Loads the level named by the current cross-level settings through the loading screen.
 */
using UnityEngine;

[AddComponentMenu("Avoid/Menu/Button Start")]
public class ButtonStart : MonoBehaviour {

	public void Begin(){
		loadingScreen.instance.loadLevel(CrossLevelVariables.instance.getLevelString(),true,true);
	}
}
