/*
 * Keyboard navigation for the theme menu: a vertical column of theme buttons plus a back button,
 * and a horizontal row of mode buttons. OnKey messages move either cursor with wraparound,
 * skipping disabled entries, or send OnClick to currentSelected on Return. Highlights are sent as
 * keyboardHighLight messages and re-sent every frame, and all highlighting is skipped on mobile.
 * While the cursor is on backIndex, horizontal movement is ignored and the backDisable objects are
 * hidden.
 */
using UnityEngine;

public class themeSelectKeyboardControl : MonoBehaviour {
	public static themeSelectKeyboardControl instance;

	public GameObject[] verticalButtons;
	/// <summary>
	/// Sized 4, so verticalButtons must not be longer, because its indices are looked up here.
	/// </summary>
	bool[] verticalEnabled = new bool[4];


	/// <summary>
	/// Sized 3: story levels, endless, and a third entry that is always enabled.
	/// </summary>
	bool[] horizontalEnabled = new bool[3];

	UIButton[] verticalUIBUttons;
	UIButton[] horizontalUIButtons;

	public GameObject[] horizontalButtons;
	public GameObject[] backDisable;

	public GameObject[] lockNotificationObjects;


	int i;
	public int startingHorizontal;
	int currentHorizontal = -1;
	int currentVertical = -1;
	public int backIndex;
	/// <summary>
	/// This is 0, so horizontal index 0 is story levels and index 1 is endless.
	/// </summary>
	int levelsIndex;
	int endlessIndex = 1;
	/// <summary>
	/// Receives OnClick on Return: the selected horizontal button, or the back button while on
	/// backIndex.
	/// </summary>
	GameObject currentSelected;

	void Awake(){
		instance = this;
		verticalUIBUttons = new UIButton [verticalButtons.Length];
		horizontalUIButtons = new UIButton [horizontalButtons.Length];

		for (i=0; i<horizontalButtons.Length; i++){
			horizontalUIButtons[i] = horizontalButtons[i].GetComponent <UIButton>();
		}
		
		for (i=0; i<verticalButtons.Length; i++){
			verticalUIBUttons[i] = verticalButtons[i].GetComponent <UIButton>();
		}
	}

	void OnEnable(){
		refreshVerticalEnabled ();
		if (!keyboardControlImprove.isMobile) {
			// Starts the horizontal cursor on endless or story to match the current game mode.
			currentHorizontal = (CrossLevelVariables.instance.mode == CrossLevelVariables.gameMode.endless) ? endlessIndex : levelsIndex;
			setSelectedHorizontal (horizontalButtons [currentHorizontal], true);
			foreach (GameObject g in backDisable) {
				g.SetActive (true);
			}

			foreach (GameObject g in horizontalButtons){
				// Clears any leftover hover state on the mode buttons.
				g.SendMessage ("OnHover", false);
			}
		}
	}

	public void refreshHorizontalEnabled(){
		// The last vertical index is excluded from the theme lookup.
		if (levelsDataManager.instance != null && currentVertical < verticalButtons.Length - 1) {
			if (levelsDataManager.instance.isThemeUnlocked (levelsDataManager.instance.availableThemes [currentVertical])) {
				horizontalEnabled [levelsIndex] = levelsDataManager.instance.isStoryUnlocked (levelsDataManager.instance.availableThemes [currentVertical]);
				horizontalEnabled [endlessIndex] = levelsDataManager.instance.isEndlessUnlocked (levelsDataManager.instance.availableThemes [currentVertical]);

				foreach (GameObject g in lockNotificationObjects){
					NGUITools.SetActive(g, false);
				}
			} else {
				horizontalEnabled [levelsIndex] = true;
				horizontalEnabled [endlessIndex] = true;
				foreach (GameObject g in lockNotificationObjects){
					NGUITools.SetActive(g, true);
				}
			}

			horizontalUIButtons[levelsIndex].isEnabled = horizontalEnabled[levelsIndex];
			horizontalUIButtons[levelsIndex].UpdateColor(horizontalUIButtons[levelsIndex].isEnabled, true);
			horizontalButtons[levelsIndex].SendMessage("checkLocked", SendMessageOptions.DontRequireReceiver);
			horizontalUIButtons[endlessIndex].isEnabled = horizontalEnabled[endlessIndex];
			horizontalUIButtons[endlessIndex].UpdateColor(horizontalUIButtons[endlessIndex].isEnabled, true);
			horizontalButtons[endlessIndex].SendMessage("checkLocked", SendMessageOptions.DontRequireReceiver);

			// The third horizontal entry is always selectable.
			horizontalEnabled[2] = true;
		
			// If the highlighted mode has just become disabled, the cursor steps right to the next
			// enabled one.
			if (currentHorizontal >= 0 && currentHorizontal < horizontalEnabled.Length && !horizontalEnabled[currentHorizontal]){
				moveHorizontalSelection(1);
			}
		}
	}

	public void refreshVerticalEnabled(){
		if (levelsDataManager.instance != null) {
			// Every vertical entry is marked enabled, but only the first Length-1 also get their
			// UIButton refreshed.
			for (i=0; i<verticalEnabled.Length-1; i++){
				verticalEnabled[i] = true;
				verticalUIBUttons[i].isEnabled = verticalEnabled[i];
				verticalUIBUttons[i].UpdateColor(verticalUIBUttons[i].isEnabled, true);
			}
			verticalEnabled[verticalEnabled.Length-1] = true;
		}
	}

	public void setVerticalButton(GameObject button){
		for (int i = 0; i<(verticalButtons.Length); i++) {
			if (verticalButtons[i] == button){
				if (verticalEnabled[i]){
					if (currentVertical >= 0) {
						setUnselectedVertical (verticalButtons [currentVertical]);
					}

					currentVertical = i;

					setSelectedVertical (verticalButtons [currentVertical], false);
				} else {
					if (currentVertical >= 0) {
						setUnselectedVertical (verticalButtons [currentVertical]);
					}

					// Choosing a disabled vertical button falls back to index 0.
					currentVertical = 0;
					
					setSelectedVertical (verticalButtons [0], false);
				}			
			}
		}
		
		// Logs only while no vertical button has been selected yet; later unmatched calls are
		// silent.
		if (currentVertical == -1) {
			Debug.LogError ("Button not in the vector");
		}
	}

	public void setHorizonatlButton(GameObject button){
		for (int i = 0; i < horizontalButtons.Length; i++) {
			if (horizontalButtons [i] == button) {

				if (horizontalEnabled [i]) {
					if (currentHorizontal >= 0) {
						setUnselectedHorizontal (horizontalButtons [currentHorizontal]);
					}
					currentHorizontal = i;

					setSelectedHorizontal (horizontalButtons [currentHorizontal]);
				} else {
					if (currentHorizontal >= 0) {
						setUnselectedHorizontal (horizontalButtons [currentHorizontal]);
					}
					
					// A disabled horizontal button falls back to index 0.
					currentHorizontal = 0;
					
					setSelectedHorizontal (horizontalButtons [currentHorizontal]);
				}
			}
		}
	}

	void setSelectedVertical(GameObject obj, bool sendKeyboardEvent = true){
		if (!keyboardControlImprove.isMobile) {
			if(obj.activeSelf){
				obj.SendMessage ("keyboardHighLight", true, SendMessageOptions.DontRequireReceiver);
				if (sendKeyboardEvent){
					obj.SendMessage("OnKeyboardSelect", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	
	void setUnselectedVertical(GameObject obj){
		if (!keyboardControlImprove.isMobile) {
			if(obj.activeSelf){
				obj.SendMessage ("keyboardHighLight", false, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// With setSelected false, the call only re-highlights and leaves currentSelected unchanged.
	/// </summary>
	void setSelectedHorizontal(GameObject obj, bool setSelected = true){
		if (!keyboardControlImprove.isMobile) {
			if(obj.activeSelf){
				obj.SendMessage ("keyboardHighLight", true, SendMessageOptions.DontRequireReceiver);
				if (setSelected){
					currentSelected = obj;
				}
			}
		}
	}
	
	void setUnselectedHorizontal(GameObject obj){
		if (!keyboardControlImprove.isMobile) {
			if(obj.activeSelf){
				obj.SendMessage ("keyboardHighLight", false, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void OnKey(KeyCode key){
		switch (key){
		case KeyCode.LeftArrow:
			moveHorizontalSelection(-1);
			break;
		case KeyCode.RightArrow:
			moveHorizontalSelection(1);
			break;
		case KeyCode.UpArrow:
			moveVerticalSelection(-1);
			break;
		case KeyCode.DownArrow:
			moveVerticalSelection(1);
			break;
		case KeyCode.Return:
			currentSelected.SendMessage ("OnClick");
			break;
		default:
			break;
		}
	}

	void moveVerticalSelection(int direction){
		// Adding the length keeps the index non-negative: from -1 (nothing selected), down goes to
		// 0, and from 0 with four buttons, up goes to 3.
		i = (currentVertical + direction + verticalButtons.Length) % verticalButtons.Length;

		if (verticalEnabled [i]) {
			// Leaving the back button restores the backDisable objects and returns Return focus to
			// the horizontal row.
			if (currentVertical == backIndex){
				foreach (GameObject g in backDisable){
					g.SetActive(true);
				}
				currentSelected = horizontalButtons[currentHorizontal];
			}
			if (currentVertical >= 0) {
				setUnselectedVertical (verticalButtons [currentVertical]);
			}
			currentVertical = i;
			
			setSelectedVertical (verticalButtons [currentVertical], true);
			//Check if I'm in back or not
			if (currentVertical == backIndex){
				foreach (GameObject g in backDisable){
					g.SetActive(false);
				}
				currentSelected = verticalButtons[backIndex];
			}
		} else {
			// A disabled target is skipped by retrying with a step one larger in the same
			// direction, so -1 becomes -2.
			moveVerticalSelection (direction + (int)Mathf.Sign (direction));
		}

	}

	void moveHorizontalSelection(int direction){
		// Ignored while the cursor is on the back button.
		if (currentVertical != backIndex) {
			i = (currentHorizontal + direction + horizontalButtons.Length) % horizontalButtons.Length;
			if (horizontalEnabled[i]){
				setUnselectedHorizontal (horizontalButtons [currentHorizontal]);
				currentHorizontal = i;
				
				setSelectedHorizontal (horizontalButtons [currentHorizontal]);
			} else {
				moveHorizontalSelection (direction + (int)Mathf.Sign (direction));
			}
		}
	}

	void Update(){
		// Re-applies the current highlights every frame without firing OnKeyboardSelect or
		// changing currentSelected.
		if (!keyboardControlImprove.isMobile) {
			if (currentVertical >= 0) {
				setSelectedVertical (verticalButtons [currentVertical], false);
			}
			
			if (currentHorizontal >= 0) {
				setSelectedHorizontal (horizontalButtons [currentHorizontal], false);
			}
		}
	}
}
