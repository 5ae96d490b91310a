/*
 * An options-menu category button that shows its tab through OptionTabManager and moves a shared
 * arrow beside itself, either at Start when startSelected or on keyboard selection. Pressing
 * Return while it is the UI selection hands selection to selectOnEnter.
 */
using UnityEngine;

[AddComponentMenu("Avoid/Menu/Button Option Category")]
public class ButtonOptionCategory : MonoBehaviour {

	public int optionID;
	public bool startSelected;
	
	public Transform arrow;
	private Vector3 vect3;
	
	public GameObject selectOnEnter;
	public float arrowOffset;
	
	// Use this for initialization
	void Start () {
		if(startSelected){
			selectOption();
		}
	}
	
	public void selectOption(){
		
		// With no registered manager the tab switch is skipped, but the arrow still moves.
		if(OptionTabManager.instance != null)
			OptionTabManager.instance.selectTab(optionID);
		
		positionArrow();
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
