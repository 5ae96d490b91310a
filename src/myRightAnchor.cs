/*
 * Once at Start, moves this object's world x to the screen's right edge, measured in the first
 * UIRoot's space.
 */
using UnityEngine;

public class myRightAnchor : MonoBehaviour {
	Transform myTransform;
	
	Vector3 temp;
	
	float ratio;
	float manualHeight;
	Transform root;
	
	void Start(){
		myTransform = transform;
		
		manualHeight = UIRoot.list[0].manualHeight;
		root = UIRoot.list[0].transform;
		
		ratio = (float)Screen.width / Screen.height;
		temp = myTransform.position;
		// This is half the UI width (manualHeight times aspect) scaled by the root; 720 at 16:9
		// gives 640 units.
		temp.x = manualHeight * ratio / 2 * root.localScale.x;
		myTransform.position = temp;
	}
}
