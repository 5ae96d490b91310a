/*
 * Extends keyboard navigation so arrow keys skip over disabled buttons. Each direction's target is
 * checked through its cached UIButton, and a disabled one gets the same key sent on to it, so its
 * own component moves further. Enabled targets become the selected object and receive
 * OnKeyboardSelect, while targets without a UIButton are selected with no notification. Tab and
 * Shift+Tab reuse the down and up paths, and clicks follow selectOnClick in the same way. On
 * mobile the component switches itself off in Awake.
 */
using UnityEngine;

public class myUIButtonKeys : UIButtonKeys
{
    UIButton upperButton;
    UIButton lowerButton;
    UIButton rightButton;
    UIButton leftButton;
    UIButton clickButton;
    bool passing;

    void Awake()
    {
        // Both OnKey and OnClick check enabled, so this silences all input handling here.
        if (keyboardControlImprove.isMobile)
            enabled = false;
    }

    void Start()
    {
        // Looked up once here, so the enabled checks in OnKey use the buttons present at Start; a
        // neighbour with no UIButton leaves its field null.
        if (selectOnUp != null)
        {
            upperButton = selectOnUp.gameObject.GetComponent<UIButton>();
        }

        if (selectOnDown != null)
        {
            lowerButton = selectOnDown.gameObject.GetComponent<UIButton>();
        }

        if (selectOnRight != null)
        {
            rightButton = selectOnRight.gameObject.GetComponent<UIButton>();
        }

        if (selectOnLeft != null)
        {
            leftButton = selectOnLeft.gameObject.GetComponent<UIButton>();
        }

        if (selectOnClick != null)
        {
            clickButton = selectOnClick.gameObject.GetComponent<UIButton>();
        }
    }

    void OnKey(KeyCode key)
    {
        // Keys that reach an inactive object, or this one while it is still forwarding, are
        // ignored.
        if (enabled && NGUITools.GetActive(gameObject) && !passing)
        {
            // passing is set while this button's arrow key is on its way through disabled
            // neighbours, so a chain of them that loops back here stops instead of recursing.
            passing = key != KeyCode.Tab;
            // Tab leaves passing false so that the nested OnKey call it makes still gets past the
            // guard above.
            switch (key)
            {
                // A disabled neighbour receives the same key and passes it on.
                case KeyCode.LeftArrow:
                    // Three outcomes: an enabled button is selected and notified, a disabled
                    // button is skipped by forwarding, and a neighbour without a UIButton is only
                    // selected.
                    if (leftButton != null)
                    {
                        if (leftButton.isEnabled)
                        {
                            UICamera.selectedObject = selectOnLeft.gameObject;
                            UICamera.selectedObject.SendMessage("OnKeyboardSelect", SendMessageOptions.DontRequireReceiver);
                        }
                        else
                        {
                            selectOnLeft.SendMessage("OnKey", KeyCode.LeftArrow);
                        }
                    }
                    else
                    {
                        // Reached when the neighbour has no UIButton or when selectOnLeft is null;
                        // only the first case changes the selection.
                        if (selectOnLeft != null)
                        {
                            UICamera.selectedObject = selectOnLeft.gameObject;
                        }
                    }
                    break;
                // The same three cases as LeftArrow, for each of the other directions.
                case KeyCode.RightArrow:
                    if (rightButton != null)
                    {
                        if (rightButton.isEnabled)
                        {
                            UICamera.selectedObject = selectOnRight.gameObject;
                            UICamera.selectedObject.SendMessage("OnKeyboardSelect", SendMessageOptions.DontRequireReceiver);
                        }
                        else
                        {
                            selectOnRight.SendMessage("OnKey", KeyCode.RightArrow);
                        }
                    }
                    else
                    {
                        if (selectOnRight != null)
                        {
                            UICamera.selectedObject = selectOnRight.gameObject;
                        }
                    }
                    break;

                case KeyCode.UpArrow:
                    if (upperButton != null)
                    {
                        if (upperButton.isEnabled)
                        {
                            UICamera.selectedObject = selectOnUp.gameObject;
                            UICamera.selectedObject.SendMessage("OnKeyboardSelect", SendMessageOptions.DontRequireReceiver);
                        }
                        else
                        {
                            selectOnUp.SendMessage("OnKey", KeyCode.UpArrow);
                        }
                    }
                    else
                    {
                        if (selectOnUp != null)
                        {
                            UICamera.selectedObject = selectOnUp.gameObject;
                        }
                    }
                    break;
                case KeyCode.DownArrow:
                    if (lowerButton != null)
                    {
                        if (lowerButton.isEnabled)
                        {
                            UICamera.selectedObject = selectOnDown.gameObject;
                            UICamera.selectedObject.SendMessage("OnKeyboardSelect", SendMessageOptions.DontRequireReceiver);
                        }
                        else
                        {
                            selectOnDown.SendMessage("OnKey", KeyCode.DownArrow);
                        }
                    }
                    else
                    {
                        if (selectOnDown != null)
                        {
                            UICamera.selectedObject = selectOnDown.gameObject;
                        }
                    }
                    break;
                case KeyCode.Tab:
                    // Shift+Tab moves up and plain Tab moves down, with the same disabled-button
                    // skipping as the arrows.
                    if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                        OnKey(KeyCode.UpArrow);
                    else
                        OnKey(KeyCode.DownArrow);
                    break;
            }
            // Cleared after the switch, so this button accepts keys again once a forwarded chain
            // has returned.
            passing = false;
        }
    }

    /// <summary>
    /// Notification sent by the UIButton when it gets clicked.
    /// </summary>
    void OnClick()
    {
        // A disabled click target gets a Down key, so its own component moves the selection on to
        // its lower neighbour instead.
        if (enabled && clickButton != null)
        {
            if (clickButton.isEnabled)
            {
                UICamera.selectedObject = selectOnClick.gameObject;
            }
            else
            {
                selectOnClick.SendMessage("OnKey", KeyCode.DownArrow);
            }
        }
        else if (enabled)
        {
            if (selectOnClick != null)
            {
                UICamera.selectedObject = selectOnClick.gameObject;
            }
        }
    }
}
