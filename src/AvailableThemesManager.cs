/*
 * Publishes its one instance through a static field set in Awake, next to an inspector-editable
 * list of theme names.
 */
using System.Collections.Generic;
using UnityEngine;

public class availableThemesManager : MonoBehaviour
{
    public static availableThemesManager instance;

    public List<string> availableThemes;

    void Awake()
    {
        instance = this;
    }
}
