using UnityEngine;

/// <summary>
/// The machine gun: while firing, every interval seconds the nearest obstacle (layer 8) within
/// range ahead of the ship disintegrates.
/// </summary>
public class FireCannon : MonoBehaviour {
	
	public float interval = 0.25f;
	public float range = 30;
	
	private RaycastHit _hit;
	
	public void StartFiring() {
		InvokeRepeating("fireOnce", interval, interval);
	}
	
	public void StopFiring() {
		CancelInvoke("fireOnce");
	}
	
	private void fireOnce() {
		if (Physics.Raycast(transform.position, Vector3.forward, out _hit, range, 1 << 8)) {
			_hit.transform.GetComponent<DisintegrateMaterial>().disintegrate(true, true);
		}
	}
}
