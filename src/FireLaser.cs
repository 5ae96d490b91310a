using UnityEngine;

/// <summary>
/// The charged laser: every obstacle (layer 8) within range ahead of the ship, in its lane,
/// disintegrates.
/// </summary>
public class FireLaser : MonoBehaviour {
	
	public float range = 30;
	
	public void fire() {
		foreach (RaycastHit hit in Physics.RaycastAll(transform.position, Vector3.forward, range, 1 << 8)) {
			hit.transform.GetComponent<DisintegrateMaterial>().disintegrate(true, true);
		}
	}
}
