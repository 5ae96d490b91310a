/*
 * Off mobile, tints this widget with the keyboard selection color at start.
 */
using UnityEngine;

public class arrowRecolor : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		if(!keyboardControlImprove.isMobile){
			GetComponent<UIWidget>().color = keyboardControlImprove.instance.keyboardSelectColor;
		}
	}
}
