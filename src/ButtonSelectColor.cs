/*
 * Passes colorIndex to ShipsManager, which accepts only 0 to 4.
 */
using UnityEngine;

public class ButtonSelectColor : MonoBehaviour {

	public int colorIndex;
	
	public void selectColor(){
		ShipsManager.instance.setCurrentColor(colorIndex);
	}
}
