using UnityEngine;

/// <summary>
/// Hides this button's own arrow when it is chosen by keyboard.
/// </summary>
public class ButtonOptionsBack : MonoBehaviour {

	//Each back button has an arrow
	//Since there are multiple ways to exit the option menu
	//We need to be able to disable the arrows when the menu is closed

	public GameObject arrow;

	public void OnKeyboardSelect(){
		arrow.SetActive(false);
	}

}
