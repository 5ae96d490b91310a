/*
 * Every frame, sets the local x to half the containing widget's width, negated when rightPivot is
 * set, and keeps y and z from Awake.
 */
using UnityEngine;

public class myWidgetMiddleAnchor : MonoBehaviour {
	public UIWidget containingWidget;
	
	Transform myTransform;
	
	public bool rightPivot;
	
	Vector3 pos;
	
	float offset;
	
	void Awake(){
		myTransform = transform;
		
		pos = myTransform.localPosition;
	}
	
	void reposition (){
		// A widget 200 wide gives an x of 100, or -100 with rightPivot.
		offset = containingWidget.width/2;
		
		if (rightPivot){
			pos.x = -offset;
		} else {
			pos.x = offset;
		}
		
		
		myTransform.localPosition = pos;
	}
	
	
	void Update(){
		reposition ();
	}
}
