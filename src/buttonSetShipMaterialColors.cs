/*
 * A component whose Start and Update are both empty.
 */
using UnityEngine;

public class buttonSetShipMaterialColors : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
