/*
 * Animates a theme preview through four states using its position and rotation tweens. In idle it
 * spins and bobs between two points; in preview it sits still facing the current theme; in
 * rotating it turns to a newly chosen theme; and in hidden it is moved away. setPreview, setIdle,
 * hide and the arrow handlers act only from certain states and only while no menu tab transition
 * runs. The chosen theme is shared through CrossLevelVariables and saved as lastTheme once a
 * rotation finishes, and Start restores it.
 */
using UnityEngine;
using System.Collections;

public class rotatingPreview : MonoBehaviour {

    public enum state { idle, preview, rotating, hidden };

    public Vector3 rotationVector;
    public Vector3 previewPosition;
    public Vector3 hiddenPosition;
    public float transitionDuration;
    public float rotationDuration;
    public Vector3 idleFrom;
    public Vector3 idleTo;
    public float idleDuration;
    Transform myTransform;
    TweenPosition myTP;
    TweenRotation myTR;

    public int numberOfThemes;
    public int currentTheme;
    public UILabel themeNameLabel;

    public state currentState;

    void Start()
    {
        // A saved name that is no longer in availableThemes is ignored, which keeps the
        // inspector's currentTheme.
        if (PlayerPrefs.HasKey("lastTheme") && levelsDataManager.instance.availableThemes.Contains(PlayerPrefs.GetString("lastTheme")))
        {
            currentTheme = levelsDataManager.instance.availableThemes.IndexOf(PlayerPrefs.GetString("lastTheme"));
        }

        // currentTheme must already be a valid index into availableThemes here.
        themeNameLabel.text = levelsDataManager.instance.availableThemes[currentTheme];
        CrossLevelVariables.instance.theme = levelsDataManager.instance.availableThemes[currentTheme];

        myTransform = transform;
        myTP = GetComponent<TweenPosition>(); 
        myTR = GetComponent<TweenRotation>();

        // The inspector's starting state picks the initial pose; rotating falls through to default
        // and starts hidden.
        switch (currentState)
        {
            case state.idle:
                myTransform.position = idleFrom;
                myTP.style = UITweener.Style.PingPong;
                myTP.from = idleFrom;
                myTP.to = idleTo;
                myTP.duration = idleDuration;
                PlayPosition();
                break;
            case state.preview:
                myTransform.position = previewPosition;
                myTransform.rotation = Quaternion.Euler(calculateTargetRotation());
                break;
            default:
                myTransform.position = hiddenPosition;
                break;
        }
    }

    void Update()
    {
        if (currentState == state.idle)
        {
            // rotationVector is in degrees per second, since it is scaled by the frame time.
            myTransform.Rotate(rotationVector * Time.deltaTime);
        }
    }
    
    public void setPreview()
    {
        if (currentState == state.idle || currentState == state.hidden)
        { 
            if (!mainMenuTabManager.instance.acting)
            {
                // Stops a doSetIdle that would otherwise switch the tween to its ping-pong bob
                // afterwards.
                StopAllCoroutines();
                currentState = state.preview;
                // TWEEN POSITION
                myTP.style = UITweener.Style.Once;
                // Starting from the current position lets a transition begin mid-move without a
                // jump.
                myTP.from = myTransform.position;
                myTP.to = previewPosition;
                myTP.duration = transitionDuration;
                PlayPosition();                
                // TWEEN ROTATION
                myTR.from = myTransform.rotation.eulerAngles;
                myTR.to = calculateTargetRotation();
                myTR.duration = transitionDuration;
                PlayRotation();
            }
        }
    }
    public void setIdle()
    {
        // rotating is excluded, so a turn in progress finishes first.
        if (currentState == state.preview || currentState == state.hidden)
        {
            if (!mainMenuTabManager.instance.acting)
            {
                StartCoroutine(doSetIdle());
            }
        }
    }
    IEnumerator doSetIdle()
    {
        currentState = state.idle;
        myTP.style = UITweener.Style.Once;
        myTP.from = myTransform.position;
        myTP.to = idleFrom;
        myTP.duration = transitionDuration;
        PlayPosition();
        while (myTP.enabled)
        {
            yield return new WaitForSeconds(0.02f);
        }
        myTP.style = UITweener.Style.PingPong;
        // from takes the previous to, idleFrom, so the bob starts where the transition ended.
        myTP.from = myTP.to;
        myTP.to = idleTo;
        myTP.duration = idleDuration;
        PlayPosition();
    }

    public void leftPressed()
    {
        if (currentState == state.preview && !mainMenuTabManager.instance.acting)
        {
            // Adding numberOfThemes keeps the result non-negative: with 3 themes, 0 wraps to 2
            // rather than -1. numberOfThemes must be positive, because a modulo by 0 throws.
            currentTheme = (currentTheme - 1 + numberOfThemes) % numberOfThemes;
            currentState = state.rotating;
            StartCoroutine(themeChanged());
        }
    }
    public void rightPressed()
    {
        if (currentState == state.preview && !mainMenuTabManager.instance.acting)
        {
            // With 3 themes, theme 2 wraps to 0.
            currentTheme = (currentTheme + 1) % numberOfThemes;
            currentState = state.rotating;
            StartCoroutine(themeChanged());
        }
    }

    IEnumerator themeChanged()
    {
        // TWEEN ROTATION
        myTR.from = myTransform.rotation.eulerAngles;
        myTR.to = calculateTargetRotation();
        myTR.duration = rotationDuration;
        PlayRotation();
        while (myTR.enabled)
        {
            yield return new WaitForSeconds(0.02f);
        }
        // The label, the shared theme and the saved name update only after the turn completes.
        themeNameLabel.text = levelsDataManager.instance.availableThemes[currentTheme];
        CrossLevelVariables.instance.theme = levelsDataManager.instance.availableThemes[currentTheme];
        PlayerPrefs.SetString("lastTheme", levelsDataManager.instance.availableThemes[currentTheme]);
        currentState = state.preview;
    }

    Vector3 calculateTargetRotation()
    {
        float y = 0;

        // Themes are spaced evenly around the circle; with 4 themes, theme 3 faces 270 degrees.
        y += currentTheme * (360f / numberOfThemes);

        return new Vector3(0, y, 0);
    }

    public void hide()
    {
        if (currentState== state.preview || currentState == state.idle)
        {
            if (!mainMenuTabManager.instance.acting)
            {
                // Stops a running doSetIdle so its bob cannot start after this tween.
                StopAllCoroutines();
                currentState = state.hidden;
                // TWEEN POSITION
                myTP.style = UITweener.Style.Once;
                myTP.from = myTransform.position;
                myTP.to = hiddenPosition;
                myTP.duration = transitionDuration;
                PlayPosition();
            }
        }
    }

    void PlayPosition()
    {
        // Rewinding before Play makes each call restart the tween from its newly set from value.
        myTP.Reset();
        myTP.Play(true);
    }
    void PlayRotation()
    {
        myTR.Reset();
        myTR.Play(true);
    }
}
