/*
 * A story difficulty button whose enabled state is reset on each enable from whether the current
 * theme unlocks this difficulty. Selecting an enabled button stores the difficulty, broadcasts
 * Refresh through the levels hierarchy, becomes the left neighbour for the story level keyboard
 * control and moves the shared arrow to its height. Return while it is the UI selection passes
 * selection to selectOnEnter.
 */
using UnityEngine;

public class ButtonSelectLevelSet : MonoBehaviour {
	
	public Transform arrow;
	private Vector3 vect3;
	
	public GameObject selectOnEnter;
	public float arrowOffset;
	
	public GameObject levels;
	
	public DifficultyManager.DifficultyLevel difficulty;
	
	private myUIButtonKeys myBK;
	private UIButton myButton;
	
	void Awake(){
		myBK = gameObject.GetComponent<myUIButtonKeys>();
		myButton = gameObject.GetComponent<UIButton>();
	}
	
	void OnEnable(){
		
		myButton.isEnabled = levelsDataManager.instance.isStoryDifficultyUnlocked(CrossLevelVariables.instance.theme,difficulty);
		myButton.UpdateColor(myButton.isEnabled,true);
	}
	
	public void selectOption(){
		
		//Check to make sure it is available
		if(myButton != null && myButton.isEnabled){

			CrossLevelVariables.instance.difficulty = difficulty;
			
			levels.BroadcastMessage("Refresh",SendMessageOptions.DontRequireReceiver);
			
			storyLevelSelectKeyBoardControl.instance.buttonKeys.selectOnLeft = myBK;
			
			positionArrow();
		}
	}
	
	private void positionArrow(){
		arrow.gameObject.SetActive(true);
		
		vect3 = arrow.localPosition;
		vect3.y = transform.localPosition.y+arrowOffset;
		arrow.localPosition = vect3;
	}
	
	public void OnKeyboardSelect(){
		selectOption();
	}
	
	void OnKey(KeyCode key){
		if(key == KeyCode.Return){
			
			if(UICamera.selectedObject == gameObject){
				UICamera.selectedObject = selectOnEnter;
			}
			
		}
	}
}
