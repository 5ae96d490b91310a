/*
 * On mobile, drives a season-pass purchase button that stays enabled only while some theme remains
 * locked; on other platforms the object destroys itself in Start. refreshIAPStatus re-syncs the
 * theme selector, this button and the optional restore button together.
 */
using UnityEngine;

public class ButtonBuySeasonPass : MonoBehaviour
{
    UIButton myUIB;
    bool started = false;

    public ButtonRestorePurchases restorePurchasesButton;

    void Start()
    {
        if (!keyboardControlImprove.isMobile)
        {
            Destroy(gameObject);
        }
        else
        {
            myUIB = GetComponent<UIButton>();
            refreshEnabled();
            // started keeps OnEnable from calling refreshEnabled before Start has fetched myUIB.
            started = true;
        }
    }

    public void refreshEnabled()
    {
        // Enabled exactly when the unlocked and total theme counts differ; for example, 2 of 3
        // themes unlocked leaves it clickable, and 3 of 3 disables it.
        myUIB.isEnabled = !(levelsDataManager.instance.getUnlockedThemes().Count == levelsDataManager.instance.getThemes().Count);
        myUIB.UpdateColor(myUIB.isEnabled, true);
    }

    public void buySeasonPass()
    {
        ServicesManager.instance.purchase(ServicesManager.AvoidIAP.seasonPass, gameObject);
    }

    public void refreshIAPStatus()
    {
        themeSelectKeyboardControl.instance.refreshHorizontalEnabled();
        refreshEnabled();
        if (restorePurchasesButton != null)
        {
            restorePurchasesButton.refreshEnabled();
        }
    }

    void OnEnable()
    {
        if (started)
        {
            refreshEnabled();
        }
    }
}
