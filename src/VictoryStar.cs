using UnityEngine;

/*
 * changes the color of a star on the victory screen, from grey to yellow
 * or blue (platinum)
 */
public class VictoryStar : MonoBehaviour {

	UISprite mySprite;
	public Color unlitColor = new Color(1, 1, 1, 1);
	public Color litColor = new Color(0.68f, 1, 0, 1);
	public Color platinumColor = new Color(0, 1, 1, 1);
	
	void Awake () {
		mySprite = gameObject.GetComponent<UISprite>();
		// Starts unlit, so stars are grey until turnOn is called.
		turnOff();
	}

	//set the star color to yellow ("normal") or blue ("platinum")
	public void turnOn (bool platinum) {
		if(platinum)
		{
			mySprite.color = platinumColor;
		} else {
			mySprite.color = litColor;
		}
	}
	
	public void turnOff () {
		mySprite.color = unlitColor;
	}
}
