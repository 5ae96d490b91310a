using UnityEngine;

[AddComponentMenu("Avoid/Menu/Button Chamge Difficulty")]
public class ButtonChangeDifficulty : MonoBehaviour {

    // a reference to the DifficultyManagers one, so that we do not have to keep updating this script when changing the values over there
    public DifficultyManager.DifficultyLevel difficulty;

    public Transform arrow;
    Vector3 vect3;
    public float arrowOffset;

    private bool firstTime = true;

    void Start()
    {
        // returns true if this difficulty has been unlocked
        if (!(levelsDataManager.instance.getUnlockedDifficulties(CrossLevelVariables.instance.theme, true).Contains(difficulty)) && firstTime)
        {
            GetComponent<UIButton>().isEnabled = false;
            GetComponent<UIButton>().UpdateColor(false, true);
        }
        else
        {
            // if we have saved the last difficulty, it will override the current difficulty in order to preserve selection
            if (PlayerPrefs.HasKey("lastDifficulty"))
            {
                int savedDifficulty = PlayerPrefs.GetInt("lastDifficulty");
                if ((int)difficulty == savedDifficulty)
                {
                    selectDifficulty();
                }
            }
            // set as active, if this difficulty corresponds to the current difficulty level
            else if (CrossLevelVariables.instance.difficulty == difficulty)
            {
                selectDifficulty();
            }
        }
        firstTime = false;
    }

    /// <summary>
    /// Runs the Start logic again each time the menu is reshown, so the selection is restored.
    /// </summary>
    void OnEnable()
    {
        if (!firstTime)
        {
            Start();
        }
    }

    public void selectDifficulty()
    {
        CrossLevelVariables.instance.difficulty = difficulty;

        // The leaderboards are refreshed so they show scores for the newly chosen difficulty.
        LeaderboardsManager.instance.refresh();

        positionArrow();
        NotifyKeyboardControl();
    }

    void positionArrow()
    {
        vect3 = arrow.localPosition;
        // Only the arrow's y changes, lining it up with this button plus the offset.
        vect3.y = transform.localPosition.y + arrowOffset;
        // sets the position back in the Vector3 variable
        arrow.localPosition = vect3;
    }

    void NotifyKeyboardControl()
    {
        if (!keyboardControlImprove.isMobile)
        {
            difficultySelectKeyboardControl.instance.setVerticalButton(this.gameObject);
        }
    }

    /// <summary>
    /// Selecting with the keyboard picks the difficulty immediately, with no click needed.
    /// </summary>
    public void OnKeyboardSelect()
    {
        selectDifficulty();
    }
}
