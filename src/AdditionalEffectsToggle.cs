/*
 * After the base handling, copies the toggle's current value into the shared additionalEffects
 * setting.
 */
using UnityEngine;

public class AdditionalEffectsToggle : PlayerPrefsToggleLink
{
    protected override void doStuff()
    {
        base.doStuff();

        CrossLevelVariables.instance.additionalEffects = myToggle.value;
    }
}
