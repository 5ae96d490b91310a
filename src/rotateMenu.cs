/*
 * Turns the object about y by degrees per rotateLeft or rotateRight call, spread over frames in
 * Update.
 */
using UnityEngine;

public class rotateMenu : MonoBehaviour {
	int direction;
	
	public float degrees = 50;
	public float speed = 1;
	
	Vector3 rotation;
	
	float amount;
	
	void Start () {
		rotation = new Vector3 (0, 0, 0);

	}
	
	void rotateLeft(){
		if (direction == 1) {
			amount = degrees + amount;
		} else {
			direction = 1;
			// When the turn reverses midway, the unfinished part is subtracted; with degrees 50
			// and 20 still to go, the object turns 30 back.
			amount = degrees - amount;
		}
	}
	
	void rotateRight(){
		if (direction == -1) {
			amount = degrees + amount;
		} else {
			direction = -1;
			amount = degrees - amount;
		}
	}
	
	void Update () {

		if (amount != 0) {
			rotation.y = Time.deltaTime * speed * direction;
			transform.Rotate (rotation);
			
			amount -= Mathf.Abs(rotation.y);
			// The overshoot is negative, so rotating by amount times direction steps back exactly
			// to the target.
			if (amount < 0) {
				rotation.y = amount * direction;
				transform.Rotate (rotation);
				
				amount = 0;
			}
		}
	}
}
