/*
 * A toggle whose saved value also sets QualitySettings.vSyncCount to 1 or 0.
 */
using UnityEngine;

public class VSyncToggle : PlayerPrefsToggleLink {
	
	protected override void doStuff(){
		base.doStuff();
		
		QualitySettings.vSyncCount = myToggle.value?1:0;
	}
	
}
