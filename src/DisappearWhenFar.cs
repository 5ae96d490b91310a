/*
 * Removes this object, by pooling or destroying it, once the player is more than destroyDistance
 * past it along local z. The check repeats every two seconds from the time the object is enabled,
 * and is skipped while the player is dead or the level has ended.
 */
using UnityEngine;

public class DisappearWhenFar : MonoBehaviour {
	
	public float destroyDistance = 4.0f;
    public bool poolAfterComplete = false;
	
	private Transform playerTransform;
	private Transform myTransform;
	
	void Awake () {
		myTransform = gameObject.transform;
	}

	// Use this for initialization
	void Start () {
		playerTransform = MovePlayer.TheInstance.transform;
	}
	
	void CheckTooFar () {
		if (playerTransform && !MovePlayer.TheInstance.isDead && !MovePlayer.TheInstance.levelEnded) {
			if (playerTransform.localPosition.z - myTransform.localPosition.z > destroyDistance) {
                if (poolAfterComplete)
                {
                    // Stops the repeating check before pooling; OnEnable starts it again when the
                    // pooled object is reused.
                    this.CancelInvoke();
                    ObjectPool.instance.PoolObject(gameObject);
                }
                else
				    Destroy(gameObject);
			}
		}
	}
	
	void OnEnable () {
		InvokeRepeating("CheckTooFar", 2, 2);
	}

    public void removeIfBeforeRow(int row)
    {
        // The cast truncates z toward zero: an object at z 4.7 becomes row 4 and is removed for
        // row 5.
        if ((int)myTransform.localPosition.z < row)
        {
            remove();
        }
    }

    public void remove()
    {
        if (poolAfterComplete)
        {
            this.CancelInvoke();
            ObjectPool.instance.PoolObject(gameObject);
        }
        else
            Destroy(gameObject);
    }

}
