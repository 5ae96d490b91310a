using UnityEngine;

[AddComponentMenu("Avoid/Menu/Button Change Tab")]
public class ButtonChangeTab : MonoBehaviour {

    // specify the tab to switch to in the tab manager
    public int targetTab;

    /// <summary>
    /// Tab index must be valid in TabManager.
    /// </summary>
    public void changeTab()
    {
        TabManager.instance.SwitchTab(targetTab);
    }

}
