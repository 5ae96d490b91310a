/*
 * Registers this object's UISprite and associatedButton with ServicesManager as the services
 * status icon on Android and iOS, hiding the object elsewhere; setOnEnable makes later enables
 * register again.
 */
using UnityEngine;

public class SetServicesStatusIcon : MonoBehaviour 
{
	public UIButton associatedButton;
	public bool		openSpecificLeaderboard;
	public bool 	setOnEnable 	= false;

	private	bool	started;

	// Use this for initialization
	void Start () 
	{
		if (ServicesManager.instance != null)
		{
			switch(Application.platform)
			{
				case RuntimePlatform.Android:
				case RuntimePlatform.IPhonePlayer:
					ServicesManager.instance.setStatusIcon(gameObject.GetComponent<UISprite>(), associatedButton);
					break;
				default:
					ServicesManager.instance.setStatusIcon(null, null);
					NGUITools.SetActive(this.gameObject, false);
					break;
			}
		}
		started = true;
	}
	
	void OnEnable()
	{
		if (setOnEnable && started)
		{
			Start();
		}
	}
	
	/// <summary>
	/// When logged in, opens either the leaderboard for the theme, difficulty and mode in
	/// CrossLevelVariables or all leaderboards, as openSpecificLeaderboard chooses; otherwise
	/// starts a login.
	/// </summary>
	public void StatusIconClicked()
	{
		if (ServicesManager.instance != null)
		{
			if (ServicesManager.instance.isLoggedIn)
			{
				if (openSpecificLeaderboard)
				{
					ServicesManager.instance.showLeaderboard(CrossLevelVariables.instance.theme, CrossLevelVariables.instance.difficulty, CrossLevelVariables.instance.mode);
				}
				else
				{
					ServicesManager.instance.showLeaderboards();
				}
			}
			else
			{
				ServicesManager.instance.login();
			}
		}
	}
}
