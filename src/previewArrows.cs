/*
 * On desktop, lights up the left and right arrow buttons and enables their key bindings only while
 * this object is the keyboard selection. Selection that lands on an arrow is bounced back to this
 * object. On mobile, OnEnable recolours this object's button and disables the component, so Update
 * never runs there.
 */
using UnityEngine;

public class previewArrows : MonoBehaviour
{
    public Color playMobileColor;
    public Color defaultColor;
    public Color hoverColor;

    public UIButton leftArrow;
    myKeyBinding leftKB;
    public UIButton rightArrow;
    myKeyBinding rightKB;

    GameObject lastSelected;

    void OnEnable()
    {
        // Resetting lastSelected makes Update reapply the arrow state on the first frame after
        // enabling, unless nothing is selected.
        lastSelected = null;
        if (keyboardControlImprove.isMobile)
        {
            GetComponent<UIButtonColor>().defaultColor = playMobileColor;
            GetComponent<UIButton>().UpdateColor(true, true);
            enabled = false;
        }
    }

    void Start()
    {
        leftKB = leftArrow.GetComponent<myKeyBinding>();
        rightKB = rightArrow.GetComponent<myKeyBinding>();
    }

    void Update()
    {
        // Work is done only when the selection changes, so OnHover is not re-sent every frame.
        if (lastSelected != UICamera.selectedObject)
        {
            if (UICamera.selectedObject == gameObject)
            {
                leftArrow.defaultColor = hoverColor;
                leftArrow.OnHover(true);

                rightArrow.defaultColor = hoverColor;
                rightArrow.OnHover(true);

                leftKB.enabled = true;
                rightKB.enabled = true;
            }
            else
            {
                leftArrow.defaultColor = defaultColor;
                leftArrow.OnHover(false);

                rightArrow.defaultColor = defaultColor;
                rightArrow.OnHover(false);

                leftKB.enabled = false;
                rightKB.enabled = false;
            }
        }

        lastSelected = UICamera.selectedObject;

        // Selecting an arrow returns focus here, so the arrows act through their key bindings
        // rather than by taking the selection.
        if (UICamera.selectedObject == leftArrow.gameObject || UICamera.selectedObject == rightArrow.gameObject)
        {
            UICamera.selectedObject = this.gameObject;
        }
    }
}
