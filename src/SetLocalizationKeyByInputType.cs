using UnityEngine;
/*
 * set the localization key depending on the input type, as indicated
 * by the device type and the connected joysticks
 */
public class SetLocalizationKeyByInputType : MonoBehaviour {

	UILocalize localizeScript;
	public string keyboardKey;
	public string joypadKey;
	public string touchKey;
	string currKey;
	
	
	void Awake () {
		localizeScript = gameObject.GetComponent<UILocalize>();
	}

	/// <summary>
	/// Handheld devices get touch hints; desktops get joypad hints only when a joystick is
	/// connected; any other device type is treated as joypad.
	/// </summary>
	void OnEnable() {
		switch(SystemInfo.deviceType){
			case DeviceType.Handheld:
				currKey = touchKey;
				break;
			case DeviceType.Desktop:
				if(Input.GetJoystickNames().Length > 0)
				{
					currKey = joypadKey;
				} else {
					currKey = keyboardKey;
				}
				break;
			default:
				currKey = joypadKey;
				break;
		}
		
		localizeScript.key = currKey;
		localizeScript.Localize();
	}
}
