/*
 * Restore-purchases button: restorePurchases hands this object to ServicesManager, and
 * refreshEnabled disables the button once the unlocked theme count equals the total theme count.
 * refreshIAPStatus asks the theme keyboard control to refresh.
 */
using UnityEngine;

public class ButtonRestorePurchases : MonoBehaviour {
	
	private UIButton myUIB;
	private bool started = false;
	
	void Start () {
		myUIB = GetComponent<UIButton>();
		
		started = true;
	}
	
	public void refreshEnabled(){
		myUIB.isEnabled = !(levelsDataManager.instance.getUnlockedThemes().Count == levelsDataManager.instance.getThemes().Count);
		myUIB.UpdateColor(myUIB.isEnabled, true);
	}
	
	public void restorePurchases(){
		ServicesManager.instance.restorePurchases(this.gameObject);
	}
	
	public void refreshIAPStatus(){
		themeSelectKeyboardControl.instance.refreshHorizontalEnabled();
	}
	
	void OnEnable(){
		if(started){
		}
	}
}
