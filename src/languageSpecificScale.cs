/*
 * Applies per-language x/y scale overrides when the object starts and whenever it is re-enabled.
 * It falls back to the Start scale when the current localization language has no entry. The
 * BoxCollider size is adjusted in step so the collider keeps its original world extent.
 */
using UnityEngine;

public class languageSpecificScale : MonoBehaviour {
	public string[] language;
	public float[] xScale;
	public float[] yScale;
	Vector3 originalScale;
	Vector3 modScale;

	Vector3 originalColliderSize;
	Vector3 modColliderSize;

	/// <summary>
	/// Keeps OnEnable from running before Start has captured the original values.
	/// </summary>
	bool started = false;

	Transform myTransform;
	BoxCollider myCollider;

	int i;


	void Start(){
		myTransform = transform;
		myCollider = (BoxCollider)collider;
		originalScale = myTransform.localScale;
		originalColliderSize = myCollider.size;
		setCorrectScale ();
		started = true;
	}

	void OnEnable(){
		if (started) {
			setCorrectScale ();
		}
	}

	void setCorrectScale(){
		for (i=0; i<language.Length; i++){
			if (Localization.instance.currentLanguage == language[i]){
				modScale = originalScale;
				modScale.x = xScale[i];
				modScale.y = yScale[i];
				myTransform.localScale = modScale;
				
				modColliderSize = originalColliderSize;
				// Dividing by the new scale cancels it: an original scale of 1, a size of 2 and an
				// xScale of 0.5 give a size of 4, which is still 2 world units.
				modColliderSize.x = modColliderSize.x * originalScale.x / xScale[i];
				modColliderSize.y = modColliderSize.y * originalScale.y / yScale[i];
				myCollider.size = modColliderSize;

				break;
			}
		}

		// i reaches the length only when no entry matched, because a match leaves through break.
		if (i >= language.Length){
			myTransform.localScale = originalScale;
			myCollider.size = originalColliderSize;
		}
	}
}
