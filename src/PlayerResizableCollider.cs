using UnityEngine;

/// <summary>
/// Stretches the ship's BoxCollider backward with speed, so a fast ship cannot pass through a
/// tile between frames: depth = baseDepth + speed * maxFrameTime, the front face kept in place.
/// </summary>
public class PlayerResizableCollider : MonoBehaviour {
	
	public float baseDepth = 1;
	public float maxFrameTime = 0.1f;
	
	private BoxCollider box;
	private float _front;
	
	void Awake () {
		box = GetComponent<BoxCollider>();
		_front = box.center.z + box.size.z / 2;
	}
	
	public void resizeCollider(float speed) {
		float depth = baseDepth + speed * maxFrameTime;
		box.size = new Vector3(box.size.x, box.size.y, depth);
		box.center = new Vector3(box.center.x, box.center.y, _front - depth / 2);
	}
}
