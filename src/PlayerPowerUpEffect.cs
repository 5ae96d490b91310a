using UnityEngine;
using System.Collections;

/// <summary>
/// A power-up's look on the ship model. enable shows effectRenderer at once; disable fades its
/// material's fadeProperty from 1 to 0 over fadeTime seconds, after which the effect is
/// completely disabled. effectRenderer may be left empty: the fade then only takes its time.
/// </summary>
public class PlayerPowerUpEffect : MonoBehaviour {
	
	public Renderer effectRenderer;
	public string fadeProperty = "_Alpha";
	public float fadeTime = 0.5f;
	
	private bool _fading;
	
	public bool isEnabled {
		get;
		private set;
	}
	
	/// <summary>
	/// Off and no longer fading.
	/// </summary>
	public bool isCompletelyDisabled {
		get { return !isEnabled && !_fading; }
	}
	
	protected virtual void Awake () {
		setLook(false, 0);
	}
	
	public virtual void enable() {
		StopAllCoroutines();
		_fading = false;
		isEnabled = true;
		setLook(true, 1);
	}
	
	public virtual void disable() {
		isEnabled = false;
		_fading = true;
		StartCoroutine(fadeOut());
	}
	
	private IEnumerator fadeOut() {
		float start = Time.time;
		while (Time.time < start + fadeTime) {
			setLook(true, 1 - (Time.time - start) / fadeTime);
			yield return null;
		}
		setLook(false, 0);
		_fading = false;
	}
	
	private void setLook(bool visible, float alpha) {
		if (effectRenderer != null) {
			effectRenderer.enabled = visible;
			effectRenderer.material.SetFloat(fadeProperty, alpha);
		}
	}
}
