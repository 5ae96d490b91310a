/*
 * Destroys its object at start when ifMobile matches the mobile flag.
 */
using UnityEngine;

public class DestroyIfMobile : MonoBehaviour
{
	public bool ifMobile = true;
	
	void Start ()
	{
		if (ifMobile == keyboardControlImprove.isMobile)
			Destroy(gameObject);
	}
}
