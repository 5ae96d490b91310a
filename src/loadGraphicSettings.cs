/*
 * At startup, applies a saved vsync setting and, on the first run only, sets the
 * additional-effects flag from whether the GPU is listed as slow.
 */
using UnityEngine;
using System.Collections.Generic;

public class loadGraphicSettings : MonoBehaviour {



	void Awake(){
		if (PlayerPrefs.HasKey ("vsync")) {
			QualitySettings.vSyncCount = PlayerPrefs.GetInt ("vsync");
			QualitySettings.maxQueuedFrames = 1;
		}

		if (!PlayerPrefs.HasKey ("additionalEffects")) {
			PlayerPrefs.SetInt ("additionalEffects", isDeviceFast () ? 1 : 0);
		}
	}

	public List<string> slowAndroidGpus;
	
	bool isDeviceFast () {
		// The trimmed device name must match a list entry exactly.
		if (slowAndroidGpus.Contains (SystemInfo.graphicsDeviceName.Trim ())) {
			return false;
		}

		return true;
	}


}
