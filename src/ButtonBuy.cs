/*
 * Starts a store purchase matching the currently selected theme name, passing this object along,
 * and can ask the theme selector to refresh its horizontal navigation.
 */
using UnityEngine;

public class ButtonBuy : MonoBehaviour {

    public void showBuyPopUp()
    {
        switch (CrossLevelVariables.instance.theme)
        {
            // Theme names other than these two start no purchase.
            case "laserdance":
                ServicesManager.instance.purchase(ServicesManager.AvoidIAP.laserDance, gameObject);
                break;
            case "synthrock":
                ServicesManager.instance.purchase(ServicesManager.AvoidIAP.synthRock, gameObject);
                break;
        }
    }

    public void refreshIAPStatus()
    {
        themeSelectKeyboardControl.instance.refreshHorizontalEnabled();
    }
}
