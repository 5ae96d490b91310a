/*
 * Destroys its object at start when ifIOS matches whether this is an iPhone player.
 */
using UnityEngine;

public class DestoryIfIOS : MonoBehaviour
{
	public bool ifIOS = true;
	
	void Start ()
	{
		if (ifIOS == (Application.platform == RuntimePlatform.IPhonePlayer))
			Destroy(gameObject);
	}
}
