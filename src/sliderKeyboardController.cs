/*
 * While its object is the keyboard selection, holding the axis up or down steps the slider by step
 * every 0.1 seconds through a coroutine. state records the running direction, so each hold starts
 * only one coroutine. Losing the selection stops any stepping at once.
 */
using UnityEngine;
using System.Collections;

public class sliderKeyboardController : MonoBehaviour {

    public UISlider mySlider;

    private int state;

    public float step = 0.05f;
    public string axisName = "Vertical";

	// Use this for initialization
	void Start () {
        state = 0;
	}
	
	// Update is called once per frame
	void Update () {
        if (UICamera.selectedObject == gameObject)
        {
            // Reversing direction mid-hold stops the old coroutine before starting the opposite
            // one.
            if (Input.GetAxisRaw(axisName) > 0 && state != 1)
            {
                state = 1;
                StopAllCoroutines();
                StartCoroutine(increaseValue());
            }
            else if (Input.GetAxisRaw(axisName) < 0 && state != -1)
            {
                state = -1;
                StopAllCoroutines();
                StartCoroutine(decreaseValue());
            }
        }
        else
        {
            StopAllCoroutines();
            state = 0;
        }
	}

    IEnumerator increaseValue()
    {
        while (Input.GetAxisRaw(axisName) > 0)
        {
            // The first step is immediate; with step 0.05, a one-second hold applies about ten
            // steps, roughly 0.5 in total.
            mySlider.value += step;
            yield return new WaitForSeconds(0.1f);
        }
        state = 0;
    }
    IEnumerator decreaseValue()
    {
        while (Input.GetAxisRaw(axisName) < 0)
        {
            mySlider.value -= step;
            yield return new WaitForSeconds(0.1f);
        }
        state = 0;
    }
}
