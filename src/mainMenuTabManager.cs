/*
 * Switches main-menu panels one at a time. changeTab records the from and to indices and starts a
 * coroutine that plays the current panel's tween backwards and deactivates it, then activates the
 * next panel and plays its tween forward. acting stays true for the whole transition, and
 * rotatingPreview reads it to refuse input meanwhile.
 */
using UnityEngine;
using System.Collections;

/* Provides a smooth effect when changing panels in the Main Menu */
public class mainMenuTabManager : MonoBehaviour
{
    public static mainMenuTabManager instance;

    public UITweener[] panels;
    public GameObject[] startingButtons;
    private int cID, nID;
    public bool acting;
    private bool onMobile;

    void Awake()
    {
        Screen.showCursor = true;
        instance = this;
        acting = false;
        onMobile = keyboardControlImprove.isMobile;
    }

    void Start()
    {
        if (!onMobile)
        {
            UICamera.selectedObject = startingButtons[0];
        }
    }

    public void changeTab(int currentID, int nextID)
    {
        nID = nextID;
        // A call made while acting is true only overwrites the indices, which the running act
        // reads again after each wait.
        cID = currentID;

        if (!acting)
        {
            acting = true;
            StartCoroutine(act());
        }
    }

    IEnumerator act()
    {
        // deactivating panelc
        panels[cID].Play(false);
        // Polls every 0.02 s until the tweener disables itself, which marks a finished tween.
        while (panels[cID].enabled)
        {
            yield return new WaitForSeconds(0.02f);
        }
        panels[cID].gameObject.SetActive(false);

        // activating panelN
        panels[nID].gameObject.SetActive(true);
        // startingButtons may be shorter than panels; panels without an entry keep the current
        // selection.
        if (startingButtons.Length > nID && startingButtons[nID] != null && !onMobile)
        {
            UICamera.selectedObject = startingButtons[nID];
        }
        panels[nID].Play(true);
        while (panels[nID].enabled)
        {
            yield return new WaitForSeconds(0.02f);
        }

        acting = false;
    }

}
