/*
 * Ends the level the first time an object on layer 9 enters this trigger while the player is
 * alive, dissolving any attached checkpoint fade and passing the sound's length, or 0, to
 * levelCompleted. _used is cleared on enable, so a reused trigger can fire again.
 */
using UnityEngine;

public class EndLevelTrigger : MonoBehaviour {
	
	public AudioClip soundEffect;
	
	private bool _used;

    private FadeInCheckpoint fadeScript;

    void Awake()
    {
        fadeScript = gameObject.GetComponent<FadeInCheckpoint>();
    }

    void Start()
    {
        _used = false;
    }

	
	void OnTriggerEnter (Collider other) {
		if (!_used && !MovePlayer.TheInstance.isDead) {
			int objectLayer = other.gameObject.layer;
			
			if (objectLayer == 9) {
                if (fadeScript)
                    fadeScript.dissolve();

				if (soundEffect) {
					SoundMixer.TheInstance.playClip(soundEffect);
					MovePlayer.TheInstance.levelCompleted(soundEffect.length);
				} else
					MovePlayer.TheInstance.levelCompleted(0);

				_used = true;
			}
		}
	}

	void OnEnable () {
		_used = false;
	}
}
