using UnityEngine;

public class testServicesScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// ServicesManager.instance must already exist when this Start runs.
		ServicesManager.instance.login();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
