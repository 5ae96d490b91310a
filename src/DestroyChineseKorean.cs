using UnityEngine;

public class DestroyChineseKorean : MonoBehaviour {

	void Start(){
		//Delete for Chinese and Korean
		//Currently no mobile fonts are supported
		if(keyboardControlImprove.isMobile){
			// Compares the language names as exact strings.
			if(Localization.instance.currentLanguage == "Chinese" || Localization.instance.currentLanguage == "Korean"){
				Destroy(gameObject);
			}
		}
	}
}
