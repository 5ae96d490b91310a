/*
 * On desktop, tracks the keyboard selection each frame and sends keyboardHighLight false to the
 * object losing it and true to the new one. When the camera's selection is cleared, it restores
 * the last selection. isMobile is the shared platform check that other components use. It also
 * keeps a duplicate-free list of registered objects, and removing the current selection clears
 * both the tracked and the camera selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class keyboardControlImprove : MonoBehaviour {

    public static keyboardControlImprove instance;

    GameObject lastSelected;
    UIButton selectedButton;
    public Color defaultColor;
    public Color keyboardSelectColor;
    public Color mouseHoverColor;
    public AudioClip defaultSelectionSound;

    public List<GameObject> selectedObjects;

    public static bool isMobile
    {
        get { return (Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.WP8Player); }
    }

    void Awake()
    {
        selectedObjects = new List<GameObject>();
        instance = this;
    }

	// Use this for initialization
    void Start()
    {
        lastSelected = null;
    }
	
	// Update is called once per frame
    void Update()
    {
        if (!isMobile)
        {
            // On the first frame with a selection, it only highlights the new object, since
            // nothing was highlighted before.
            if ((lastSelected == null) && (UICamera.selectedObject != null))
            {
                lastSelected = UICamera.selectedObject;
                lastSelected.SendMessage("keyboardHighLight", true, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                // Putting lastSelected back keeps something selected once anything has been; if
                // lastSelected is still null, both stay null.
                if (UICamera.selectedObject == null)
                {
                    UICamera.selectedObject = lastSelected;
                }
                else if (UICamera.selectedObject != lastSelected)
                {
                    lastSelected.SendMessage("keyboardHighLight", false, SendMessageOptions.DontRequireReceiver);
                    lastSelected = UICamera.selectedObject;
                    lastSelected.SendMessage("keyboardHighLight", true, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    public void addToKeyboardSelection(GameObject obj)
    {
        if (!isMobile)
        {
            if (!selectedObjects.Contains(obj))
            {
                selectedObjects.Add(obj);
            }
        }
    }

    public void removeFromKeyboardSelection(GameObject obj)
    {
        if (!isMobile)
        {
            // The while loop removes every copy, even though addToKeyboardSelection adds each
            // object only once.
            while (selectedObjects.Contains(obj))
            {
                selectedObjects.Remove(obj);
            }

            if (UICamera.selectedObject == obj)
            {
                // Clearing lastSelected as well stops Update from restoring the removed object on
                // the next frame.
                lastSelected = null;
                UICamera.selectedObject = null;
            }
        }
    }
}
