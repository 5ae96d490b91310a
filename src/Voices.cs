using UnityEngine;

/// <summary>
/// The announcer: plays one voice at a time on its own AudioSource at the saved "sfxVolume".
/// </summary>
public class Voices : MonoBehaviour {

	public static Voices TheInstance;

	public enum VoiceEffect { begin, explode, explodeAndGameOver, fall, fallAndGameOver, faster, levelCompleted }

	/// <summary>One clip per VoiceEffect, in the enum's order; an empty slot is silent.</summary>
	public AudioClip[] effectClips = new AudioClip[7];
	/// <summary>The countdown's clips for 1, 2 and 3.</summary>
	public AudioClip[] countdownClips = new AudioClip[3];

	private AudioSource _source;

	void Awake () {
		TheInstance = this;
		_source = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>Plays the effect's voice and returns its length in seconds (0 without a clip).</summary>
	public float Play (VoiceEffect effect) {
		return play(effectClips[(int)effect]);
	}

	/// <summary>Says n, for 3, 2 and 1; any other number is silent.</summary>
	public void PlayCountdown (int n) {
		if (n >= 1 && n <= countdownClips.Length) {
			play(countdownClips[n - 1]);
		}
	}

	public void quickRestart () {
		_source.Stop();
	}

	private float play (AudioClip clip) {
		if (clip == null) {
			return 0;
		}
		_source.clip = clip;
		_source.volume = SoundMixer.savedVolume("sfxVolume");
		_source.Play();
		return clip.length;
	}
}
