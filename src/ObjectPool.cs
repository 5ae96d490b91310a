using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps deactivated objects by name and hands them out again before new copies are made; copies it
/// makes take their prefab's name, so they go back to the same prefab's pile.
/// </summary>
public class ObjectPool : MonoBehaviour {

	public static ObjectPool instance;

	private Dictionary<string, Stack<GameObject>> _pooled = new Dictionary<string, Stack<GameObject>>();

	void Awake () {
		instance = this;
	}

	public void PoolObject (GameObject go) {
		go.SetActive(false);
		Stack<GameObject> pile;
		if (!_pooled.TryGetValue(go.name, out pile)) {
			pile = new Stack<GameObject>();
			_pooled[go.name] = pile;
		}
		pile.Push(go);
	}

	/// <summary>
	/// A kept copy of prefab or else a new one, active either way (the prefab itself may be kept inactive).
	/// </summary>
	public GameObject GetObject (GameObject prefab) {
		Stack<GameObject> pile;
		if (_pooled.TryGetValue(prefab.name, out pile) && pile.Count > 0) {
			GameObject kept = pile.Pop();
			kept.SetActive(true);
			return kept;
		}
		GameObject copy = (GameObject)Instantiate(prefab);
		copy.name = prefab.name;
		copy.SetActive(true);
		return copy;
	}
}
