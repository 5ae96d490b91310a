/*
 * Moves the background camera to a page's position and rotation: the first call snaps there, later
 * calls tween from the current pose.
 */
using UnityEngine;

public class backgroundCameraTweenManager : MonoBehaviour {

	private TweenPosition myTP;
	private TweenRotation myTR;
	private Transform myTransform;
	
	private bool forward;
	private bool firstTime = true;
	
	// Use this for initialization
	void Awake () {
		forward = true;
		firstTime = true;
		
		myTransform = transform;
		
		myTP = GetComponent<TweenPosition>();
		myTR = GetComponent<TweenRotation>();
	}
	
	public void move(Vector3 targetPosition, Vector3 targetRotation){
		
		if(firstTime){
			myTransform.localPosition = targetPosition;
			myTransform.localRotation = Quaternion.Euler(targetRotation);
			
			firstTime = false;
		}else{
			
			// Play direction alternates, so on backward calls from and to are swapped; either way
			// the camera moves from its current pose to the target.
			if(forward){
				myTP.from = myTransform.localPosition;
				myTR.from = myTransform.localRotation.eulerAngles;
			
				myTP.to = targetPosition;
				myTR.to = targetRotation;
			}else{
				myTP.from = targetPosition;
				myTR.from = targetRotation;
				
				myTP.to = myTransform.localPosition;
				myTR.to = myTransform.localRotation.eulerAngles;
			}
			
			myTP.Play(forward);
			myTR.Play(forward);
			
			forward = !forward;
		}
	}
}
