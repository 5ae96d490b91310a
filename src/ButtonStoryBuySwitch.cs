/*
 * Story-mode twin of the endless/try switch: checkLocked labels the button story or buy and hides
 * the restore-purchases button only while the current theme is unlocked. doRightAction then either
 * enters story setup (tab change, theme save, game mode) or opens the buy popup.
 */
using UnityEngine;

public class ButtonStoryBuySwitch : MonoBehaviour {
	
	public GameObject restorePurchasesButton;
	
	private ButtonBuy myButtonBuy;
	private ButtonChangeTab myButtonChangeTab;
	private ButtonSaveThemeOrDifficulty myButtonSave;
	private ButtonSetGameMode myButtonSetGameMode;
	private UILocalize myUILocalize;
	
	public string storyKey = "butStory";
	public string tryKey = "buy";
	
	/// <summary>
	/// Starts true, so before checkLocked runs the unlocked path is taken.
	/// </summary>
	private bool story = true;
	
	void Awake () {
		myButtonBuy = gameObject.GetComponent<ButtonBuy>();
		myButtonChangeTab = gameObject.GetComponent<ButtonChangeTab>();
		myButtonSave = gameObject.GetComponent<ButtonSaveThemeOrDifficulty>();
		myButtonSetGameMode = gameObject.GetComponent<ButtonSetGameMode>();
		myUILocalize = gameObject.GetComponent<UILocalize>();
	}
	
	public void checkLocked(){
		
		story = levelsDataManager.instance.isThemeUnlocked(CrossLevelVariables.instance.theme);
		
		if(story){
			myUILocalize.key = storyKey;
			
			NGUITools.SetActive(restorePurchasesButton,false);
		}else{
			myUILocalize.key =tryKey;
			
			NGUITools.SetActive(restorePurchasesButton,true);
		}
		
		myUILocalize.Localize();
	}
	
	public void doRightAction(){
		themeSelectKeyboardControl.instance.setHorizonatlButton(gameObject);
		
		if(story){
			myButtonChangeTab.changeTab();
			myButtonSave.saveTheme();
			myButtonSetGameMode.setGameMode();
		}else{
			myButtonBuy.showBuyPopUp();
		}
	}
}
