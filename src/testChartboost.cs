using UnityEngine;

public class testChartboost : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Debug.Log("Testing chartboost interstitial");
		// Shows an interstitial as soon as this object starts.
		Chartboost.CBBinding.showInterstitial(null);
	}
}
