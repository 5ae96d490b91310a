using UnityEngine;

/// <summary>
/// The victory screen's stars, score and next-level button.
/// </summary>
public class starsManager : MonoBehaviour {

	public UILabel scoreLabel;
	public UIButton nextLevelButton;

	private int _stars;

	/// <summary>
	/// Lights the first n VictoryStar children; above their count all are platinum (4 with 3 stars).
	/// </summary>
	public int stars {
		get { return _stars; }
		set {
			_stars = value;
			VictoryStar[] all = gameObject.GetComponentsInChildren<VictoryStar>();
			for (int i = 0; i < all.Length; i++) {
				if (i < value) {
					all[i].turnOn(value > all.Length);
				} else {
					all[i].turnOff();
				}
			}
		}
	}

	public void setScore (int score) {
		scoreLabel.text = score.ToString();
	}

	public void disableNextLevelButton () {
		nextLevelButton.isEnabled = false;
		nextLevelButton.UpdateColor(false, true);
	}
}
