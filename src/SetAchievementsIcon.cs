/*
 * Hands this object's UISprite to ServicesManager as the achievements icon on Android and iOS, and
 * elsewhere registers null and hides the object; clicking opens the achievements view only while
 * logged in.
 */
using UnityEngine;

public class SetAchievementsIcon : MonoBehaviour {

	public bool setOnEnable = false;

	private	bool	started;

	// Use this for initialization
	void Start () {
		if (ServicesManager.instance != null)
		{
			switch(Application.platform)
			{
			case RuntimePlatform.Android:
			case RuntimePlatform.IPhonePlayer:
				ServicesManager.instance.setAchievementsIcon(gameObject.GetComponent<UISprite>());
				break;
			default:
				ServicesManager.instance.setAchievementsIcon(null);
				NGUITools.SetActive(this.gameObject, false);
				break;
			}
		}
		started = true;
	}
	
	void OnEnable()
	{
		// Unity calls OnEnable before the first Start, so started limits re-registration to
		// enables that come after Start has run.
		if (setOnEnable && started)
		{
			Start();
		}
	}
	
	public void IconClicked()
	{
		if (ServicesManager.instance != null && ServicesManager.instance.isLoggedIn)
		{
			ServicesManager.instance.showAchievements();
		}
	}	
}
