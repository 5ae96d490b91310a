/*
 * Lets UI events show, hide or flip this object's own active state.
 */
using UnityEngine;

public class toggleEnabled : MonoBehaviour {

	public void toggle () {
        gameObject.SetActive(!(gameObject.activeSelf));
	}
    public void setTrue()
    {
        gameObject.SetActive(true);
    }
    public void setFalse()
    {
        gameObject.SetActive(false);
    }
}
