/*
 * Sends the trimmed text of a UIInput, taken from this object if none is assigned, to
 * NetworkScores.sendScore, skipping blank input.
 */
using UnityEngine;

public class loginFromUIInput : MonoBehaviour {
	public UIInput inputField;

	void Awake()
	{
		if (inputField == null)
		{
			inputField = gameObject.GetComponent<UIInput>();
		}
	}
	
	public void doLogin()
	{
		if (inputField != null && !string.IsNullOrEmpty(inputField.value.Trim()))
		{
			NetworkScores.TheInstance.sendScore(inputField.value.Trim());
		}
	}
}
