using UnityEngine;

/// <summary>
/// Places the decorative cylinder prefab every everyRows rows, as far as GenerateCubes has laid the
/// track, at the prefab's own x and y.
/// </summary>
public class GenerateCylinders : MonoBehaviour {

	public static GenerateCylinders TheInstance;

	public GameObject cylinderPrefab;
	public int everyRows = 10;

	private Transform _container;
	private int _nextRow;

	void Awake () {
		TheInstance = this;
		_container = new GameObject("Cylinders").transform;
	}

	void Update () {
		while (_nextRow < GenerateCubes.TheInstance.totRows) {
			GameObject cylinder = ObjectPool.instance.GetObject(cylinderPrefab);
			cylinder.transform.parent = _container;
			Vector3 position = cylinderPrefab.transform.localPosition;
			position.z = _nextRow;
			cylinder.transform.localPosition = position;
			_nextRow += everyRows;
		}
	}

	public void quickRestart () {
		GenerateCubes.removePlaced(_container, 0);
		_nextRow = 0;
	}
}
