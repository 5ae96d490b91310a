using UnityEngine;

/// <summary>
/// Plays sound effects on a few AudioSources of its own at the saved "sfxVolume".
/// </summary>
public class SoundMixer : MonoBehaviour {

	public static SoundMixer TheInstance;

	/// <summary>How many effects can sound at once.</summary>
	public int sources = 4;

	private AudioSource[] _sources;

	void Awake () {
		TheInstance = this;
		_sources = new AudioSource[sources];
		for (int i = 0; i < sources; i++) {
			_sources[i] = gameObject.AddComponent<AudioSource>();
		}
	}

	/// <summary>
	/// The saved volume under key ("musicVolume" or "sfxVolume", as VolumeSet saves them), 1 when unset.
	/// </summary>
	internal static float savedVolume (string key) {
		return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetFloat(key) : 1f;
	}

	/// <summary>
	/// Plays the clip on the first free source, or on the first one when all are busy; a null clip plays nothing.
	/// </summary>
	public void playClip (AudioClip clip) {
		if (clip == null) {
			return;
		}
		AudioSource source = _sources[0];
		foreach (AudioSource s in _sources) {
			if (!s.isPlaying) {
				source = s;
				break;
			}
		}
		source.clip = clip;
		source.volume = savedVolume("sfxVolume");
		source.Play();
	}

	/// <summary>Sets the pitch of every source (0.5 under time manipulation).</summary>
	public void changePitch (float pitch) {
		foreach (AudioSource s in _sources) {
			s.pitch = pitch;
		}
	}
}
