/*
 * Keeps the language toggles and the localization language in step. Enabling turns on the toggle
 * for the current language, and any toggle switched on makes its language current.
 */
using UnityEngine;

public class languageToggleManager : MonoBehaviour {

    public languageData[] languageToggles;

    void OnEnable()
    {
        foreach (languageData data in languageToggles)
        {
            if (data.language == Localization.instance.currentLanguage)
            {
                data.myToggle.value = true;
            }
        }
    }

    public void selectionChanged()
    {
        // Ignores the event from the toggle being switched off, so each change is applied once.
        if (UIToggle.current.value)
        {
            languageData languageData = UIToggle.current.GetComponent<languageData>();
            setLanguage(languageData);
        }
    }

    private void setLanguage(languageData newLang)
    {
        Localization.instance.currentLanguage = newLang.language;
    }
}
