/*
 * Quits the running application when its OnClick message arrives.
 */
using UnityEngine;

public class ButtonQuit : MonoBehaviour {

    public void OnClick()
    {
        Application.Quit();
    }
}
