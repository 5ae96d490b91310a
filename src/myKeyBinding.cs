/*
 * Turns keys or an input axis into OnPress and OnClick messages for components on the same object,
 * so a button can be driven without a pointer. Platform flags can silence it on mobile or on
 * desktop. In key mode, each listed key sends a press on key down, and a release plus a click on
 * key up. In axis mode, holding past the threshold in the chosen direction sends a press every
 * frame, and letting go sends a release and a click once.
 */
using UnityEngine;
using System.Collections.Generic;

public class myKeyBinding : MonoBehaviour
{
    public bool notOnMobile = false;
    public bool notOnDesktop = false;

    public bool isMobile
    {
        get { return keyboardControlImprove.isMobile; }
    }

    public bool useAxis;

    // to be used when useAxis == false
    public List<KeyCode> keyCodes;

    // to be used when useAxis == true
    public string axisName;
    public bool positiveAxis;
    private float threshold = 0.2f;
    private int state = 0;

    /// <summary>
    /// Runs unless notOnMobile is set on mobile or notOnDesktop is set off mobile.
    /// </summary>
    void Update()
    {
        // NOT ON MOBILE
        if (!notOnMobile || !isMobile)
        {
            // NOT ON DESKTOP
            if (!notOnDesktop || isMobile)
            {
                // NO AXIS
                if (!useAxis)
                {
                    // With several keys listed, each key fires its own messages, so two held keys
                    // give two presses.
                    foreach (KeyCode keyCode in keyCodes)
                    {
                        // KeyCode.None entries are skipped, so unused list slots send nothing.
                        if (keyCode != KeyCode.None)
                        {
                            // BUTTON IS DOWN
                            if (Input.GetKeyDown(keyCode))
                            {
                                SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                            }
                            // BUTTON IS UP
                            if (Input.GetKeyUp(keyCode))
                            {
                                SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                                SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                            }
                        }
                    }
                }
                // USING AXIS
                else
                {
                    // BUTTON IS BEING PRESSED
                    if ((Input.GetAxisRaw(axisName) > threshold || Input.GetAxisRaw(axisName) < -threshold) && ((Input.GetAxisRaw(axisName) > 0) == positiveAxis))
                    {
                        // Example with positiveAxis true: a raw value of 0.5 presses; 0.1 is under
                        // the 0.2 threshold and -0.5 points the wrong way, so both count as
                        // released.
                        state = 1;
                        SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                    }
                    // BUTTON IS UP
                    else if (state == 1)
                    {
                        // state remembers a press, so the release and click fire only on the first
                        // frame after one, not on every idle frame.
                        state = 0;
                        SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                        SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }
}
