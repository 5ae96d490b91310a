/*
 * Scales the GUITexture to full screen height at its original aspect ratio and places it at the
 * bottom-left.
 */
using UnityEngine;

public class resizeTexture : MonoBehaviour {
	
	void Start () {
        GUITexture gt = guiTexture;
        float myRatio = Screen.height / gt.pixelInset.height;
        gt.pixelInset = new Rect(0, 0, gt.pixelInset.width * myRatio, Screen.height);
	}
	
}
