// Stand-in for the app store, the sign-in/leaderboard/achievement service and the rating popup: not the real services.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Front for the platform services: the store answers unpaid, sign-in is local, and leaderboards,
/// achievements and the rating popup are only logged.
/// </summary>
public class ServicesManager : MonoBehaviour {

	public static ServicesManager instance;

	public enum AvoidIAP { laserDance, synthRock, seasonPass }

	public string loggedInSprite = "loggedIn";
	public string loggedOutSprite = "loggedOut";

	public bool isLoggedIn;
	/// <summary>The last leaderboard or achievements view asked for.</summary>
	public string lastShown;
	public HashSet<string> unlockedAchievements = new HashSet<string>();
	/// <summary>Whether the rating popup would be shown.</summary>
	public bool ratingPopupDue;

	private HashSet<AvoidIAP> purchased = new HashSet<AvoidIAP>();
	private UISprite statusIcon;
	private UIButton statusButton;
	private UISprite achievementsIcon;
	private UIPanel lockPanel;

	void Awake () {
		instance = this;
	}

	/// <summary>The store answers unpaid: nothing is bought; the caller gets "refreshIAPStatus".</summary>
	public void purchase(AvoidIAP item, GameObject caller) {
		Debug.Log("Store stand-in: purchase of " + item + " asked, not paid");
		caller.SendMessage("refreshIAPStatus", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Nothing is restored; the caller gets "refreshIAPStatus".</summary>
	public void restorePurchases(GameObject caller) {
		Debug.Log("Store stand-in: restore asked, nothing to restore");
		caller.SendMessage("refreshIAPStatus", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Whether the item was bought; the season pass covers both themes.</summary>
	public bool isPurchased(AvoidIAP item) {
		return purchased.Contains(item) || purchased.Contains(AvoidIAP.seasonPass);
	}

	/// <summary>Marks an item bought: only a test's own call uses it; the store never does.</summary>
	public void markPurchased(AvoidIAP item) {
		purchased.Add(item);
	}

	/// <summary>Signs a local player in at once and lowers the lock-input panel.</summary>
	public void login() {
		isLoggedIn = true;
		Debug.Log("Services stand-in: local player signed in");
		if (lockPanel != null) lockPanel.gameObject.SetActive(false);
		showState();
	}

	public void showLeaderboards() {
		show("leaderboards");
	}

	public void showLeaderboard(string theme, DifficultyManager.DifficultyLevel difficulty, CrossLevelVariables.gameMode mode) {
		show(string.Format("leaderboard {0} {1} {2}", theme, difficulty, mode));
	}

	public void showAchievements() {
		show("achievements");
	}

	private void show(string what) {
		lastShown = what;
		Debug.Log("Services stand-in: would show " + what);
	}

	public void unlockAchievement(string id) {
		unlockedAchievements.Add(id);
		Debug.Log("Services stand-in: achievement " + id + " unlocked");
	}

	/// <summary>Keeps the status sprite and button and shows the signed-in state on them.</summary>
	public void setStatusIcon(UISprite sprite, UIButton button) {
		statusIcon = sprite;
		statusButton = button;
		showState();
	}

	/// <summary>Keeps the achievements icon, shown only while signed in.</summary>
	public void setAchievementsIcon(UISprite sprite) {
		achievementsIcon = sprite;
		showState();
	}

	/// <summary>Keeps the panel that locks input while a sign-in is pending.</summary>
	public void setLockInputPanel(UIPanel panel) {
		lockPanel = panel;
	}

	private void showState() {
		if (statusIcon != null) statusIcon.spriteName = isLoggedIn ? loggedInSprite : loggedOutSprite;
		// The stand-in service is always reachable: the button signs in or shows leaderboards.
		if (statusButton != null) {
			statusButton.isEnabled = true;
			statusButton.UpdateColor(true, true);
		}
		if (achievementsIcon != null) achievementsIcon.enabled = isLoggedIn;
	}

	public void resetRatingPopup() {
		ratingPopupDue = true;
		Debug.Log("Rating stand-in: popup due");
	}

	public void showRatingPopup() {
		Debug.Log("Rating stand-in: popup " + (ratingPopupDue ? "would be shown" : "not due"));
		ratingPopupDue = false;
	}
}
