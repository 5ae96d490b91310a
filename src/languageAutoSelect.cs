/*
 * Picks the UI language at startup and stores its name under the "Language" PlayerPrefs key. A
 * force flag overwrites any stored choice. Otherwise a language is derived from the system
 * language only when no choice has been stored yet, so later launches keep the first result.
 */
using UnityEngine;

public class languageAutoSelect : MonoBehaviour {
	string langName;

	public bool forceChinese = false;
	public bool forceKorean = false;

	void Awake () {
		// forceChinese is checked first, so with both flags set Chinese is stored.
		if (forceChinese){
			langName = "Chinese";
			PlayerPrefs.SetString ("Language", langName);
		} else {
			if (forceKorean){
				langName = "Korean";
				PlayerPrefs.SetString ("Language", langName);
			}
		}

		// Runs after the force branch, so a forced value has already set the key and detection is
		// skipped.
		if (!PlayerPrefs.HasKey ("Language")){
			switch (Application.systemLanguage){
			case SystemLanguage.Italian:
				langName = "Italiano";
				break;
			case SystemLanguage.Chinese:
				// On mobile, Chinese and Korean systems fall back to English; the Korean case
				// below does the same.
				if (keyboardControlImprove.isMobile){
					langName = "English";
				} else {
					langName = "Chinese";
				}
				break;
			case SystemLanguage.Dutch:
				langName = "Dutch";
				break;
			case SystemLanguage.French:
				langName = "French";
				break;
			case SystemLanguage.German:
				langName = "German";
				break;
			case SystemLanguage.Japanese:
				langName = "Japanese";
				break;
			case SystemLanguage.Korean:
				if (keyboardControlImprove.isMobile){
					langName = "English";
				} else {
					langName = "Korean";
				}
				break;
			case SystemLanguage.Norwegian:
				langName = "Norwegian";
				break;
			case SystemLanguage.Portuguese:
				langName = "Portoguese";
				break;
			case SystemLanguage.Russian:
				langName = "Russian";
				break;
			case SystemLanguage.Spanish:
				langName = "Spanish";
				break;
			case SystemLanguage.Turkish:
				langName = "Turkish";
				break;
			// Any system language not listed, such as Swedish, gets English.
			default:
				langName = "English";
				break;
			}
			
			PlayerPrefs.SetString ("Language", langName);
		}
	}
}
