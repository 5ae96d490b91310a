/*
 * Each time it is enabled, marks a difficulty button enabled or disabled through DisableButtons,
 * depending on whether the current theme has that difficulty unlocked. A click stores the
 * difficulty in the shared settings. When loadLevel is set, the click also loads the level named
 * by getLevelString, through the loading screen if one exists.
 */
using UnityEngine;

public class buttonSetDifficulty : MonoBehaviour {

    public DifficultyManager.DifficultyLevel difficulty;
    public bool loadLevel;

    UIButton myButton;

    void Awake()
    {
        myButton = GetComponent<UIButton>();
    }

	void OnEnable () {
        if (levelsDataManager.instance.getUnlockedDifficulties(CrossLevelVariables.instance.theme, true).Contains(difficulty))
        {
            DisableButtons.instance.enableButton(myButton);
        }
        else
        {
            DisableButtons.instance.disableButton(myButton);
        }
	}
	
	void OnClick()
    {
        CrossLevelVariables.instance.difficulty = difficulty;

        if (loadLevel)
        {
            // Without a loadingScreen instance, the scene loads directly with no transition
            // screen.
            if (loadingScreen.instance != null)
            {
                loadingScreen.instance.loadLevel(CrossLevelVariables.instance.getLevelString(), true, true);
            }
            else
            {
                Application.LoadLevel(CrossLevelVariables.instance.getLevelString());
            }
        }

    }

}
