/*
 * Each time it is enabled, shows only the instruction page whose index matches the current theme's
 * position in the available-theme list, and hides the rest.
 */
using UnityEngine;

public class instructionsSwitch : MonoBehaviour {

    public GameObject[] instructionsPages;

    void OnEnable()
    {
        for (int i = 0; i < instructionsPages.Length; i++)
        {
            if (instructionsPages[i] != null && levelsDataManager.instance != null && CrossLevelVariables.instance != null)
            {
                // If the theme is not in the list, IndexOf gives -1 and every page is hidden; null
                // entries are skipped.
                if (i == levelsDataManager.instance.availableThemes.IndexOf(CrossLevelVariables.instance.theme))
                {
                    instructionsPages[i].SetActive(true);
                }
                else
                {
                    instructionsPages[i].SetActive(false);
                }
            }
        }
    }

}
