/*
 * Fades a per-object material copy in as the player approaches: alpha stays 0 until the object is
 * less than appearDistance ahead, rises linearly to 1 at disappearDistance, then stays at 1. The
 * distance is rechecked every freq seconds after each enable.
 */
using UnityEngine;
using System.Collections;

public class FadeInToroide : MonoBehaviour {
	
	public float disappearDistance = 10.0f;
	public float appearDistance = 20.0f;
	public float freq = 0.02f;
	
	private Transform playerTransform;
	private Transform myTransform;
	private Material affectedMaterial;
	private float a;
	private float range;
	private float dist;
	
	void Awake () {
		// Negative with defaults (-10), so dividing the negative dist minus appearDistance by it
		// yields a positive alpha.
		range = disappearDistance - appearDistance;
		myTransform = gameObject.transform;
		affectedMaterial = renderer.material;
	}
	
	void OnEnable () {	
		// With no player instance, no fade runs and alpha is left as it was.
		if (MovePlayer.TheInstance != null) {
			playerTransform = MovePlayer.TheInstance.transform;
			StartCoroutine(doFade());
		}
	}
	
	IEnumerator doFade () {
		affectedMaterial.SetFloat("_Alpha", 0.0f);
		yield return new WaitForSeconds (freq);
		
		dist = myTransform.position.z - playerTransform.position.z;
		
		while (dist > disappearDistance) {
			if (dist < appearDistance) {
				// Example: with dist 15 the alpha is (15 - 20) / -10 = 0.5.
				a = (dist - appearDistance) / range;
				affectedMaterial.SetFloat("_Alpha", a);
			} 
			yield return new WaitForSeconds (freq);
			dist = myTransform.position.z - playerTransform.position.z;
		}
		
		
		// Fully opaque once the object comes within disappearDistance.
		affectedMaterial.SetFloat("_Alpha", 1.0f);
		yield break;
	}
}
