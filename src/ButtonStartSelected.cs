/*
 * On each enable, except on mobile, makes this object the UI selection and sends it
 * OnKeyboardSelect.
 */
using UnityEngine;

public class ButtonStartSelected : MonoBehaviour {
	
	void OnEnable(){
		if(!keyboardControlImprove.isMobile){
			UICamera.selectedObject = gameObject;
			gameObject.SendMessage("OnKeyboardSelect",SendMessageOptions.DontRequireReceiver);
		}
	}
	
}
