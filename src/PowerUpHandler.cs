using UnityEngine;

/// <summary>
/// Times one power-up: Activate starts it, checkElapsedAndUpdateCountdown shows the seconds left on
/// its countdown sprite and ends it when its duration has passed.
/// </summary>
public class PowerUpHandler {
	
	public event System.EventHandler Activated, Deactivated;
	
	private float duration;
	private UISprite countdownSprite;
	private bool renewable;
	private PlayerPowerUpEffect effect;
	private float startTime;
	private int shownSeconds;
	
	public bool isActive {
		get;
		private set;
	}
	
	/// <summary>
	/// Active, or its effect still fading out on the ship.
	/// </summary>
	public bool isActiveOrDissolving {
		get { return isActive || (effect != null && !effect.isCompletelyDisabled); }
	}
	
	/// <summary>
	/// renewable: Activate while active starts the time again; false (the laser's charge) keeps
	/// the running time, so a second pick-up does not delay the shot. showCountdown: the seconds
	/// left are shown on countdownSprite (which may be null). effect may be null.
	/// </summary>
	public PowerUpHandler(float duration, UISprite countdownSprite, bool renewable, PlayerPowerUpEffect effect, bool showCountdown) {
		this.duration = duration;
		this.countdownSprite = showCountdown ? countdownSprite : null;
		this.renewable = renewable;
		this.effect = effect;
	}
	
	/// <summary>
	/// Starts the time at Time.time, turns the effect on, shows the countdown and raises Activated
	/// when it was not active yet.
	/// </summary>
	public void Activate() {
		if (isActive && !renewable) {
			return;
		}
		startTime = Time.time;
		shownSeconds = -1;
		if (effect != null) {
			effect.enable();
		}
		if (countdownSprite != null) {
			countdownSprite.enabled = true;
		}
		if (!isActive) {
			isActive = true;
			if (Activated != null) {
				Activated(this, System.EventArgs.Empty);
			}
		}
	}
	
	/// <summary>
	/// If active: stops, lets the effect fade out, hides the countdown and raises Deactivated.
	/// </summary>
	public void Deactivate() {
		if (isActive) {
			isActive = false;
			if (effect != null) {
				effect.disable();
			}
			if (countdownSprite != null) {
				countdownSprite.enabled = false;
			}
			if (Deactivated != null) {
				Deactivated(this, System.EventArgs.Empty);
			}
		}
	}
	
	/// <summary>
	/// While active, shows the whole seconds left as the sprite name (e.g. "12"); returns true only
	/// in the call where the time runs out, after deactivating.
	/// </summary>
	public bool checkElapsedAndUpdateCountdown(float now) {
		if (!isActive) {
			return false;
		}
		float left = duration - (now - startTime);
		if (left <= 0) {
			Deactivate();
			return true;
		}
		int seconds = Mathf.CeilToInt(left);
		if (countdownSprite != null && seconds != shownSeconds) {
			countdownSprite.spriteName = "" + seconds;
			shownSeconds = seconds;
		}
		return false;
	}
}
