/*
 * Pairs a language name with the UIToggle on the same object, fetched in Awake.
 */
using UnityEngine;

public class languageData : MonoBehaviour {

    public string language;
    public UIToggle myToggle;

    void Awake()
    {
        myToggle = GetComponent<UIToggle>();
    }
}
