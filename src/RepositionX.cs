/*
 * Keeps this object's x placed relative to left and/or right, rechecking once a second while
 * enabled. It sits offset right of left, offset left of right, or offset from the midpoint of
 * both; with neither set, x is untouched.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Avoid/Menu/Reposition X")]
public class RepositionX : MonoBehaviour {
	
	public GameObject left;
	public GameObject right;
	public float offset;
	
	private Vector3 vect3;
	
	void OnEnable(){
		StartCoroutine(doReposition());
	}
	
	IEnumerator doReposition(){
		
		while(true){

			reposition();
			
			yield return new WaitForSeconds(1);
		}
	}
	
	void reposition(){
		//Only Left
		if(left != null && right == null){
			vect3 = transform.localPosition;
			vect3.x = left.transform.localPosition.x + offset;
			transform.localPosition = vect3;
		} else //Only Right
		if(left == null && right != null){
			vect3 = transform.localPosition;
			vect3.x = right.transform.localPosition.x - offset;
			transform.localPosition = vect3;
		} else //Both
		if(left != null && right != null){
			vect3 = transform.localPosition;
			// Example: left at 100, right at 300 and offset 10 give x = 210.
			vect3.x = ((right.transform.localPosition.x + left.transform.localPosition.x)/2)+offset;
			transform.localPosition = vect3;
		}
	}
}
