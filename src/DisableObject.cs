/*
 * Caches this object's renderer once and lets callers hide or show it, doing nothing when there is
 * no renderer.
 */
using UnityEngine;

public class DisableObject : MonoBehaviour {
	
	private Renderer myRenderer;
	
	void Awake () {
		myRenderer = renderer;
	}
	
	public void disable () {
		if (myRenderer)
			myRenderer.enabled = false;
	}

	public void enable () {
		if (myRenderer)
			myRenderer.enabled = true;
	}

}
