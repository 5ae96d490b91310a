/*
 * Registers lockPanel with ServicesManager as the input-lock panel in the Windows editor, on iOS
 * and on Android, and elsewhere registers null and hides this object; with setOnEnable, later
 * enables repeat this.
 */
using UnityEngine;

public class SetLockInputPanel : MonoBehaviour {

	public UIPanel 	lockPanel;
	public bool 	setOnEnable 	= false;

	private	bool	started;

	// Use this for initialization
	void Start () 
	{
		if (ServicesManager.instance != null)
		{
			switch(Application.platform)
			{
				case RuntimePlatform.WindowsEditor:
				case RuntimePlatform.IPhonePlayer:
				case RuntimePlatform.Android:
					ServicesManager.instance.setLockInputPanel(lockPanel);
					break;
				default:
					ServicesManager.instance.setLockInputPanel(null);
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
}
