using UnityEngine;

public class testRatingPopup : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Resets the popup state first so it can be shown on each run.
		ServicesManager.instance.resetRatingPopup();
		ServicesManager.instance.showRatingPopup();
	}
}
