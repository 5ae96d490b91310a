using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the current difficulty's intro (looped while in attract mode), then one of its songs once
/// the run starts, at the saved "musicVolume".
/// </summary>
public class SoundtrackManager : MonoBehaviour {

	public static SoundtrackManager TheInstance;

	private AudioSource _source;

	private DifficultySettings settings {
		get { return DifficultyManager.TheInstance.currentDifficultySettings; }
	}

	void Awake () {
		TheInstance = this;
		_source = gameObject.AddComponent<AudioSource>();
		_source.loop = true;
	}

	void Start () {
		quickRestart();
	}

	/// <summary>Back to the intro at the saved volume and pitch 1.</summary>
	public void quickRestart () {
		StopAllCoroutines();
		_source.pitch = 1;
		play(settings.introSong);
	}

	/// <summary>
	/// Fades the music to silence over the given real seconds. A faded intro (the run starts) gives
	/// way to a song; anything else (death, victory) stops until quickRestart.
	/// </summary>
	public void fade (float seconds) {
		StartCoroutine(doFade(seconds));
	}

	private IEnumerator doFade (float seconds) {
		float startVolume = _source.volume;
		float end = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < end) {
			_source.volume = startVolume * (end - Time.realtimeSinceStartup) / seconds;
			yield return null;
		}
		_source.volume = 0;
		if (_source.clip == settings.introSong) {
			playSong();
		} else {
			_source.Stop();
		}
	}

	/// <summary>Plays getSong()'s pick from its entry point in songEntryPoints, when one is given.</summary>
	private void playSong () {
		AudioClip song = settings.getSong();
		play(song);
		int index = System.Array.IndexOf(settings.songs, song);
		if (settings.songEntryPoints != null && index >= 0 && index < settings.songEntryPoints.Length) {
			_source.time = settings.songEntryPoints[index];
		}
	}

	private void play (AudioClip clip) {
		_source.clip = clip;
		_source.volume = SoundMixer.savedVolume("musicVolume");
		_source.Play();
	}

	public void Pause () {
		_source.Pause();
	}

	public void Unpause () {
		_source.Play();
	}

	/// <summary>Sets the music pitch (0.5 under time manipulation).</summary>
	public void changePitch (float pitch) {
		_source.pitch = pitch;
	}
}
