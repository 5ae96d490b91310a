/*
 * Turns arrow-axis input and Enter into discrete "OnKey" messages for the configured GameObjects,
 * giving one message per press rather than one per frame. Update polls the vertical axis and then
 * the horizontal axis through checkAxis, which keeps a state per axis so that a held direction
 * fires only once. Enter goes to both target lists on release.
 */
using UnityEngine;

public class keyboardNotifier : MonoBehaviour {
	public GameObject[] objectsToNotify;
	public GameObject[] onlyReturn;

	public float deadzone = 0.4f;

	/// <summary>
	/// Holds -1, 0 or +1, the direction last reported for the axis; the axis must fall back inside
	/// the deadzone (0) before the same direction can fire again.
	/// </summary>
	int verticalState;
	int horizontalState;
	float temp;


	void Update(){
		checkAxis ("Vertical", ref verticalState, KeyCode.DownArrow, KeyCode.UpArrow);
		// Horizontal is read only while vertical is at rest, so a diagonal reports only the
		// vertical key.
		if (verticalState == 0) {
			checkAxis ("Horizontal", ref horizontalState, KeyCode.LeftArrow, KeyCode.RightArrow);
		}

		if (Input.GetKeyUp (KeyCode.Return) || Input.GetKeyUp (KeyCode.KeypadEnter)) {
			notify (KeyCode.Return);
			notifyReturn ();
		}
	}

	void checkAxis(string axisName, ref int state, KeyCode negativeButton, KeyCode positiveButton){
		temp = Input.GetAxisRaw (axisName);
		if (temp < -deadzone && state != -1) {
			state = -1;
			notify (negativeButton);
		} else if (temp > deadzone && state != +1) {
			state = +1;
			notify (positiveButton);
		} else if (temp >= -deadzone && temp <= deadzone){
			state = 0;
		}
	}

	void notify(KeyCode key){
		foreach (GameObject g in objectsToNotify) {
			if (g.activeSelf){
				g.SendMessage ("OnKey", key, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void notifyReturn(){
		foreach (GameObject g in onlyReturn) {
			if (g != null){
				if (g.activeSelf){
					g.SendMessage ("OnKey", KeyCode.Return, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

}
