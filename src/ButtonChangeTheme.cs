/*
 * A theme-selection button: on its first Start it disables itself if its theme is not in the
 * available list. Otherwise it selects itself when it matches the theme saved under "lastTheme",
 * or, when no valid saved theme exists, the current cross-level theme. Selecting sets the shared
 * theme, loads the preview texture from Resources, moves the shared arrow and black bar to this
 * button's height, and reports this button to the theme keyboard control.
 */
using UnityEngine;

[AddComponentMenu("Avoid/Menu/Button Change Theme")]
public class ButtonChangeTheme : MonoBehaviour {
	
	public string previewImageResource;
	public string themeName;
	
	private Vector3 vect3;
	public float arrowOffset;
	
	/// <summary>
	/// Only the first Start can disable the button; later runs via OnEnable skip straight to the
	/// selection checks.
	/// </summary>
	private bool firstTime = true;
	
	// Use this for initialization
	void Start () {
		
		//Disable if the theme isn't downloaded
		if(!levelsDataManager.instance.availableThemes.Contains(themeName) && firstTime){
		
			GetComponent<UIButton>().isEnabled = false;
			GetComponent<UIButton>().UpdateColor(false, true);
		}else if(PlayerPrefs.HasKey("lastTheme") && levelsDataManager.instance.availableThemes.Contains(PlayerPrefs.GetString("lastTheme"))){
			string lastTheme = PlayerPrefs.GetString("lastTheme");
			
			if(themeName == lastTheme){
				changeTheme();
			}
		}else if(CrossLevelVariables.instance.theme == themeName){
			changeTheme();
		}
		
		firstTime = false;
	}
	
	void OnEnable(){
		// Unity calls Start only once, so later enables re-run it to repeat the saved/current
		// theme check.
		if(!firstTime){
			Start();
		}
	}
	
	public void changeTheme(){
		CrossLevelVariables.instance.theme = themeName;
		
		ThemePreviewManager.instance.previewTexture.mainTexture = Resources.Load(previewImageResource) as Texture;
		
		positionArrow();
		NotifyKeyboardControl();
	}
	
	private void positionArrow(){
		//Arrow
		vect3 = ThemePreviewManager.instance.arrow.transform.localPosition;
		vect3.y = transform.localPosition.y+arrowOffset;
		ThemePreviewManager.instance.arrow.transform.localPosition = vect3;
		
		//Black Bar
		vect3 = ThemePreviewManager.instance.blackBar.transform.position;
		// The bar copies the arrow's world y after the arrow was moved above, so these two steps
		// must stay in this order.
		vect3.y = ThemePreviewManager.instance.arrow.transform.position.y;
		ThemePreviewManager.instance.blackBar.transform.position = vect3;
	}
	
	private void NotifyKeyboardControl(){
		themeSelectKeyboardControl.instance.setVerticalButton(this.gameObject);
		themeSelectKeyboardControl.instance.refreshHorizontalEnabled();
	}
	
	public void OnKeyboardSelect(){
		changeTheme();
	}
}
