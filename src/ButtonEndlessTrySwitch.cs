/*
 * One button that is either the endless-mode entry or a trial launcher, depending on whether the
 * current theme is unlocked. checkLocked decides and stores that choice and switches the localized
 * label key. doRightAction acts on the stored choice: it either changes tab, saves the theme to
 * PlayerPrefs and applies the game mode, or starts a trial. Every helper is a sibling component
 * fetched in Awake, so all of them must sit on this GameObject.
 */
using UnityEngine;

public class ButtonEndlessTrySwitch : MonoBehaviour {
	
	//--------------------------------------------------------------------
	//---------- PRIVATE/HIDDEN/PROTECTED VARIABLES- ---------------------
	//--------------------------------------------------------------------
	
	//-----------------
	// Script References
	//-----------------
	
	private ButtonTry myButtonTry;
	private ButtonChangeTab myButtonChangeTab;
	private ButtonSaveThemeOrDifficulty myButtonSave;
	private ButtonSetGameMode myButtonSetGameMode;
	private UILocalize myUILocalize;
	
	//--------------------------------------------------------------------
	//---------- PUBLIC VARIABLES - --------------------------------------
	//--------------------------------------------------------------------
			
	public string endlessKey = "butEndless";
	public string tryKey = "try";
	

	//--------------------------------------------------------------------
	//---------- PRIVATE VARIABLES - -------------------------------------
	//--------------------------------------------------------------------
	
	private bool endless = true;

	//--------------------------------------------------------------------
	//---------- OVERRIDE METHODS - --------------------------------------
	//--------------------------------------------------------------------
	
	void Awake () {
		myButtonTry = gameObject.GetComponent<ButtonTry>();
		myButtonChangeTab = gameObject.GetComponent<ButtonChangeTab>();
		myButtonSave = gameObject.GetComponent<ButtonSaveThemeOrDifficulty>();
		myButtonSetGameMode = gameObject.GetComponent<ButtonSetGameMode>();
		myUILocalize = gameObject.GetComponent<UILocalize>();
	}
	
	//--------------------------------------------------------------------
	//---------- PUBLIC METHODS - ----------------------------------------
	//--------------------------------------------------------------------
	
	public void checkLocked(){
		// Stays true until checkLocked runs, so doRightAction before any check takes the unlocked
		// path.
		endless = levelsDataManager.instance.isThemeUnlocked(CrossLevelVariables.instance.theme);
		
		if(endless){
			myUILocalize.key = endlessKey;
		}else{
			myUILocalize.key =tryKey;
		}
		
		// Reapplies the label text for the key chosen above.
		myUILocalize.Localize();
	}
	
	public void doRightAction(){
		// This button becomes the horizontal selection before acting, whichever branch runs.
		themeSelectKeyboardControl.instance.setHorizonatlButton(gameObject);
		
		if(endless){
			// The tab change, theme save and game mode all run on the same click.
			myButtonChangeTab.changeTab();
			myButtonSave.saveTheme();
			myButtonSetGameMode.setGameMode();
		}else{
			myButtonTry.startTrial();
		}
	}

}
