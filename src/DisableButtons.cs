using UnityEngine;

/// <summary>
/// Enables or disables a menu button and updates its colour to match.
/// </summary>
public class DisableButtons : MonoBehaviour {
	public static DisableButtons instance;

	void Awake() {
		instance = this;
	}

	public void enableButton(UIButton b) {
		b.isEnabled = true;
		b.UpdateColor(b.isEnabled, true);
	}

	public void disableButton(UIButton b) {
		b.isEnabled = false;
		b.UpdateColor(b.isEnabled, true);
	}
}
