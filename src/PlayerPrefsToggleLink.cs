/*
 * Binds a UIToggle to an int PlayerPrefs key, with 1 for true and 0 for false. Awake loads the
 * saved value or writes the default, and every change calls doStuff so subclasses can react.
 */
using UnityEngine;

public class PlayerPrefsToggleLink : MonoBehaviour {

	public string keyName;
	public bool defaultValue;
	
	protected UIToggle myToggle;
	
	void Awake () {
		myToggle = GetComponent<UIToggle>();
		
		// With an empty keyName nothing is loaded or written at startup.
		if(!string.IsNullOrEmpty(keyName)){
			if(PlayerPrefs.HasKey(keyName)){
				setValue(PlayerPrefs.GetInt(keyName) == 1,false);
			}else{
				setValue(defaultValue,true);
			}
		}
	}
	
	public void toggleValue(){
		setValue(!myToggle.value,true);
	}
	
	public void saveCurrentValue(){
		PlayerPrefs.SetInt(keyName,myToggle.value?1:0);
		
		doStuff();
	}
	
	//Set the Value of the Toggle
	public void setValue(bool val, bool setPlayerPrefs = true){
		myToggle.value = val;
		
		if(setPlayerPrefs){
			PlayerPrefs.SetInt(keyName,val?1:0);
		}
		
		doStuff();
	}
	
	protected virtual void doStuff(){
		
	}
}
