/*
 * Keyboard navigation where verticalButtons form a wrapping column, horizontalButtons a wrapping
 * row, and currentSelected is the object that Return clicks. The vertical entry at backIndex is
 * special. Moving onto it deactivates the backDisable objects, drops the row highlight and makes
 * the back button the click target. Leaving it reactivates them and restores the row button. Off
 * mobile, Update re-sends the highlights every frame, and the row cannot move while the back entry
 * is selected.
 */
using UnityEngine;

public class difficultySelectKeyboardControl : MonoBehaviour {
	
	public static difficultySelectKeyboardControl instance;
	
	public GameObject[] verticalButtons;
	public GameObject[] horizontalButtons;
	public GameObject[] backDisable;
	
	public int startingHorizontal;
	public int backIndex;
	
	private GameObject currentSelected;
	
	/// <summary>
	/// Both indices start at -1, meaning nothing is selected yet.
	/// </summary>
	private int currentHorizontal = -1;
	private int currentVertical = -1;
	
	private bool isOnBack { 
		get{
			return currentVertical == backIndex;
		}
	}
	
	void Awake(){
		instance = this;
	}
	
	void OnEnable(){
		
		if(!keyboardControlImprove.isMobile){
			currentHorizontal = startingHorizontal;
			// Off mobile, each enable restarts the row at startingHorizontal and clears hover from
			// every row button.
			setSelectedHorizontal(horizontalButtons[currentHorizontal]);
			
			foreach(GameObject go in backDisable){
				go.SetActive(true);
			}
			//Turn off all hover events
			foreach(GameObject go in horizontalButtons){
				go.SendMessage("OnHover",false);
			}
		}
	}
	
	public void setVerticalButton(GameObject button){
		for(int i=0;i<verticalButtons.Length; i++){
			if(verticalButtons[i] == button){
				// The previous entry is unhighlighted first; passing false keeps OnKeyboardSelect
				// from being sent back to the button that reported itself.
				if(currentVertical >= 0) setUnselectedVertical(verticalButtons[currentVertical]);
				currentVertical = i;
				setSelectedVertical(verticalButtons[currentVertical],false);
			}
		}
		
		// Logs only when nothing matched and nothing was selected before; an unknown button with a
		// prior selection is ignored.
		if(currentVertical == -1){
			Debug.LogError("Button not in the vector");
		}
	}

	private void setSelectedVertical(GameObject obj, bool sendKeyboardEvent = true){
		if(obj.activeSelf){
			obj.SendMessage("keyboardHighLight",true,SendMessageOptions.DontRequireReceiver);
			
			if(sendKeyboardEvent) obj.SendMessage("OnKeyboardSelect",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void setUnselectedVertical(GameObject obj){
		if(obj.activeSelf)
			obj.SendMessage("keyboardHighLight",false,SendMessageOptions.DontRequireReceiver);
	}
	
	private void setSelectedHorizontal(GameObject obj, bool setSelected = true){
		if(obj.activeSelf){
			obj.SendMessage("keyboardHighLight",true,SendMessageOptions.DontRequireReceiver);
			
			// Passing false lets Update refresh the highlight without changing the click target.
			if(setSelected) currentSelected = obj;
		}
	}
	
	private void setUnselectedHorizontal(GameObject obj){
		if(obj.activeSelf)
			obj.SendMessage("keyboardHighLight",false,SendMessageOptions.DontRequireReceiver);
	}
	
	void OnKey(KeyCode key){
		switch(key){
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
			Debug.Log(currentSelected);
			currentSelected.SendMessage("OnClick");
			break;
		}
	}
	
	private void moveVerticalSelection(int direction){
		
		if(currentVertical == backIndex){
			//Enable the back colliders
			foreach(GameObject go in backDisable){
				go.SetActive(true);
			}
			
			//Reset the last current selected
			currentSelected = horizontalButtons[currentHorizontal];
		}
		
		// Nothing is unselected while no entry is selected yet (currentVertical -1).
		if(currentVertical >= 0) setUnselectedVertical(verticalButtons[currentVertical]);
		
		// Wraps both ways: with 3 entries, up from 0 gives (0-1+3)%3 = 2, and down from -1 gives
		// 0.
		currentVertical = (currentVertical+direction+verticalButtons.Length)%verticalButtons.Length;
		setSelectedVertical(verticalButtons[currentVertical]);
		
		if(currentVertical == backIndex){
			//Disable the back colliders
			foreach(GameObject go in backDisable){
				go.SetActive(false);
			}
			
			//Set the new current selected
			currentSelected = verticalButtons[backIndex];
			
			//Make sure the last selected horizontal button is no longer highlighted
			setUnselectedHorizontal(horizontalButtons[currentHorizontal]);
		}
	}
	
	private void moveHorizontalSelection(int direction){

		// Row moves are ignored while the back entry is selected.
		if(currentVertical != backIndex){
			setUnselectedHorizontal(horizontalButtons[currentHorizontal]);
		
			currentHorizontal = (currentHorizontal+direction+horizontalButtons.Length)%horizontalButtons.Length;
			setSelectedHorizontal(horizontalButtons[currentHorizontal]);
		}
	}
	
	void Update(){
		if(!keyboardControlImprove.isMobile){
			// Re-applies the highlights each frame without sending OnKeyboardSelect; the row
			// highlight is skipped while on the back entry.
			if(currentVertical >= 0) setSelectedVertical(verticalButtons[currentVertical],false);
			if(currentHorizontal >= 0 && !isOnBack) setSelectedHorizontal(horizontalButtons[currentHorizontal],false);
		}
	}
}
