/*
 * At start, activates this object only when isSimpleEffect is the opposite of the shared
 * additionalEffects setting, and leaves it unchanged if that shared instance is absent.
 */
using UnityEngine;

public class DisableAdditionalEffect : MonoBehaviour {

    public bool isSimpleEffect = false;

	// Use this for initialization
	void Start () {
        if (CrossLevelVariables.instance != null)
            gameObject.SetActive(isSimpleEffect == !CrossLevelVariables.instance.additionalEffects);
	}
}
