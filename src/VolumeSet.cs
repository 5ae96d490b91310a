/*
 * Binds one UISlider to the music or sound-effect volume. Start loads the saved level, or 1 when
 * none is saved, into the slider and the listed AudioSources. SetValue reads the level from
 * UISlider.current, then saves and applies each change. Only the sfx type also sets NGUI's global
 * sound volume.
 */
using UnityEngine;

public class VolumeSet : MonoBehaviour {

    public enum SoundType { music, sfx };

    public SoundType type;
    public UISlider sliderController;
    public AudioSource[] targets;

	// Use this for initialization
	void Start () {
        float value = 0;

        switch (type)
        {
            case SoundType.music:
                if (PlayerPrefs.HasKey("musicVolume"))
                {
                    value = PlayerPrefs.GetFloat("musicVolume");
                }
                else
                {
                    value = 1f;
                }
                break;
            case SoundType.sfx:
                if (PlayerPrefs.HasKey("sfxVolume"))
                {
                    value = PlayerPrefs.GetFloat("sfxVolume");
                }
                else
                {
                    value = 1f;
                }
                break;
        }

        sliderController.value = value;
        setVolumes(value);
	}

    public void SetValue()
    {
        // UISlider.current is the slider whose change event is running, so this must be called
        // from that event.
        float volume = UISlider.current.value;

        switch (type)
        {
            case SoundType.music:
                PlayerPrefs.SetFloat("musicVolume", volume);
                break;
            case SoundType.sfx:
                PlayerPrefs.SetFloat("sfxVolume", volume);
                break;
        }
        setVolumes(volume);
    }

    private void setVolumes(float value)
    {
        foreach (AudioSource a in targets)
        {
            a.volume = value;
        }

        // NGUITools.soundVolume is the level at which NGUI plays its interface sounds, so only the
        // sfx slider touches it.
        if (type == SoundType.sfx)
        {
            NGUITools.soundVolume = value;
        }
    }
}
