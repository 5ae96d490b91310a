using UnityEngine;

/*
 * this script will make the object move forward until it falls too far behind
 * the player, and will then pool or destroy it, depending on poolAfterComplete
 */

public class MoveForward : MonoBehaviour {
	
	//the speed in units per second
	public float speed = 1.0f;
	private Transform myTransform;
	public bool poolAfterComplete = false;
	Transform playerTransform;
	
	float destroyDistance = 10;
	
	void Awake()
	{
		myTransform = gameObject.transform;
	}
	
	void Start()
	{
		playerTransform = MovePlayer.TheInstance.transform;
	}
	
	/// <summary>
	/// Movement is scaled by the player's time manipulation factor, so slowing the player's time
	/// slows these objects too.
	/// </summary>
	void Update () {
		myTransform.Translate(Vector3.forward * speed * Time.deltaTime * MovePlayer.TheInstance.TimeManipulation);
	}
	
	void CheckTooFar()
	{
		// Skipped while the player is dead so objects are not removed during a respawn.
		if(playerTransform && !MovePlayer.TheInstance.isDead)//we'll have to do this when we respawn on a new level
		{
			//on the Z axis, the camera is behind the player, and the object keeps going forward
			//so, to calculate distance on the Z axis to the player, we'll subtract the object position from the player, instead of the other way around:
			if(playerTransform.position.z - myTransform.position.z > destroyDistance)
			{
				disappear();
			}
		}
	}
	
	void OnEnable () {
		// Distance is checked once per second, starting one second after each enable, which also
		// restarts the check for pooled objects.
		InvokeRepeating("CheckTooFar", 1.0f, 1.0f);
	}
	
	public void disappear () {
		if(poolAfterComplete)
		{
			// Stops the repeating check before pooling so a pooled object is not checked again
			// until it is re-enabled.
			CancelInvoke();
        	ObjectPool.instance.PoolObject(gameObject);
		} else {
			Destroy(gameObject);
		}
	}
}
