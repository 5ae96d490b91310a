/*
 * Shows the hint object only while the checked label's text is exactly "|", checking at Start and
 * on each input event.
 */
using UnityEngine;

public class textBoxHint : MonoBehaviour {
	public GameObject labelToWrite;
	public UILabel labeltoCheck;
	
	void OnInput (string text){
		if(labeltoCheck.text == "|"){
			labelToWrite.SetActive(true);
		} else {
			labelToWrite.SetActive(false);
		}
	}
	
	void Start () {
		if(labeltoCheck.text == "|"){
			labelToWrite.SetActive(true);
		} else {
			labelToWrite.SetActive(false);
		}
	}
}
