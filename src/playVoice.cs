/*
 * Plays the voice clip through the shared sound mixer on every entry of a layer 9 collider into
 * this trigger.
 */
using UnityEngine;

public class playVoice : MonoBehaviour {
	public AudioClip voice;

	void OnTriggerEnter (Collider other){
		int layer = other.gameObject.layer;
		if (layer == 9) {	//lasers
			SoundMixer.TheInstance.playClip(voice);
		}
	}
}
