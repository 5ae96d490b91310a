/*
 * Rotates the object by flipRotation when Flip(true) is called, and on disable restores the
 * rotation captured in Awake when both resetRotation and DifficultyManager's flipOddTiles are set.
 */
using UnityEngine;

public class FlipOnAxis : MonoBehaviour {

    public Vector3 flipRotation = new Vector3 (0, 90, 0);
    public bool resetRotation = true;
    
    Quaternion _originalRotation;
    Transform myTransform;
    
    void Awake () {
        myTransform = gameObject.transform;
        _originalRotation = myTransform.localRotation;        
    }
    
    public void Flip(bool flipped)
    {
        if (flipped)
        {
            // Rotate adds to the current rotation, so repeated Flip(true) calls stack unless a
            // reset happens in between.
            myTransform.Rotate(flipRotation);
        }
    }

    void OnDisable()
    {
        if (resetRotation && DifficultyManager.TheInstance.flipOddTiles)
        {
            myTransform.localRotation = _originalRotation;
        }
    }

}
