using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays the track a row a unit of z, every row below this object's z, as MovePlayer pushes it forward.
/// Row r sits at z = r, column c at x = c - 4. Cells: '0' gap, '2' obstacle on a floor tile, any other
/// code floor. Story lays empty rows, the level, the end trigger and floor after it; endless lays empty
/// rows and then random pattern segments.
/// </summary>
public class GenerateCubes : MonoBehaviour {

	public static GenerateCubes TheInstance;

	public GameObject tilePrefab;
	public GameObject gapPrefab;
	public GameObject obstaclePrefab;
	public GameObject endTriggerPrefab;

	public int rowsAhead = 40;
	public int emptyRowsBefore = 10;
	public int demoSegments = 5;

	public int totRows;
	public int currentLevelMaxScore;
	public bool endOfDemo;

	private DifficultySettings _settings;
	private Transform _container;
	private List<string> _rows = new List<string>();
	private List<int> _speedUpRows = new List<int>();
	private string[] _level;
	private string[] _segment;
	private int _segmentRow;
	private int _segments;
	private int _triggerRow;
	private string _floorRow;
	private string _gapRow;

	void Awake () {
		TheInstance = this;
		_container = new GameObject("Track").transform;
	}

	void Start () {
		startRun();
	}

	/// <summary>
	/// Lays the rows now below this object's z; in endless, a segment that asked for a speed-up raises the
	/// speed when the moving ship reaches its first row.
	/// </summary>
	void Update () {
		while (totRows < transform.localPosition.z) {
			_rows.Add(nextRow(totRows));
			layRow(totRows);
			totRows++;
		}
		while (_speedUpRows.Count > 0 && MovePlayer.TheInstance.isMoving && !MovePlayer.TheInstance.isDead && MovePlayer.TheInstance.Row >= _speedUpRows[0]) {
			_speedUpRows.RemoveAt(0);
			MovePlayer.TheInstance.increaseSpeed();
		}
	}

	private void startRun () {
		_settings = DifficultyManager.TheInstance.currentDifficultySettings;
		_floorRow = new string('1', _settings.rowWidth);
		_gapRow = new string('0', _settings.rowWidth);
		_rows.Clear();
		_speedUpRows.Clear();
		totRows = 0;
		endOfDemo = false;
		_segment = new string[0];
		_segmentRow = 0;
		_segments = 0;
		_triggerRow = -1;
		currentLevelMaxScore = 0;
		if (CrossLevelVariables.instance.mode == CrossLevelVariables.gameMode.story) {
			string levelName;
			_level = _settings.getStoryLevel(CrossLevelVariables.instance.storyLevelNumber, out levelName);
			_triggerRow = emptyRowsBefore + _level.Length;
			currentLevelMaxScore = _settings.getMaxScore(_level, emptyRowsBefore);
		}
	}

	/// <summary>
	/// The cells of the next new row. A demo run lays gaps once its segments are laid, so the ship falls.
	/// </summary>
	private string nextRow (int row) {
		if (row < emptyRowsBefore) {
			return _floorRow;
		}
		if (_triggerRow >= 0) {
			return (row < _triggerRow) ? _level[row - emptyRowsBefore] : _floorRow;
		}
		if (_segmentRow >= _segment.Length) {
			if (CrossLevelVariables.instance.demoMode && _segments >= demoSegments) {
				endOfDemo = true;
				return _gapRow;
			}
			string patternName;
			_segment = _settings.getRandomPattern(out patternName);
			_segmentRow = 0;
			_segments++;
			if (MovePlayer.TheInstance.isSpeedIncrement(_segments)) {
				_speedUpRows.Add(row);
			}
		}
		return _segment[_segmentRow++];
	}

	private void layRow (int row) {
		string cells = _rows[row];
		for (int column = 0; column < cells.Length; column++) {
			if (cells[column] == '0') {
				place(gapPrefab, column, row);
				continue;
			}
			GameObject tile = place(tilePrefab, column, row);
			SetGroundMaterialFromDifficulty ground = tile.GetComponent<SetGroundMaterialFromDifficulty>();
			if (ground != null) {
				ground.setMaterial();
			}
			FlipOnAxis flip = tile.GetComponent<FlipOnAxis>();
			if (flip != null && DifficultyManager.TheInstance.flipOddTiles) {
				flip.Flip(row % 2 == 1);
			}
			if (cells[column] == '2') {
				placeObstacle(column, row);
			}
		}
		if (row == _triggerRow) {
			place(endTriggerPrefab, 4, row);
		}
	}

	private void placeObstacle (int column, int row) {
		GameObject obstacle = place(obstaclePrefab, column, row);
		int index;
		Material material = _settings.getRandomStaticObstacleMaterial(out index);
		Mesh mesh = _settings.getRandomStaticObstacleMesh();
		if (material != null && mesh != null) {
			SetFixedMaterialFromDifficulty fixedMaterial = obstacle.GetComponent<SetFixedMaterialFromDifficulty>();
			fixedMaterial.materialIndex = index;
			// A pooled obstacle has had its Start: the index is applied now.
			fixedMaterial.setFixedMaterial();
			obstacle.GetComponent<MeshFilter>().mesh = mesh;
		}
	}

	/// <summary>
	/// A pooled or new copy at the cell, at the prefab's height and on the prefab's layer (a disintegrated
	/// obstacle comes back from the pool on layer 10).
	/// </summary>
	private GameObject place (GameObject prefab, int column, int row) {
		GameObject placed = ObjectPool.instance.GetObject(prefab);
		placed.transform.parent = _container;
		placed.transform.localPosition = new Vector3(column - 4, prefab.transform.localPosition.y, row);
		placed.layer = prefab.layer;
		return placed;
	}

	/// <summary>
	/// The pattern row laid at that row, or null.
	/// </summary>
	public string getRow (int row) {
		return (row >= 0 && row < _rows.Count) ? _rows[row] : null;
	}

	/// <summary>
	/// Removes the active children of container at fromZ or beyond, through DisappearWhenFar when they have
	/// it, else into the pool.
	/// </summary>
	public static void removePlaced (Transform container, float fromZ) {
		for (int i = 0; i < container.childCount; i++) {
			GameObject child = container.GetChild(i).gameObject;
			if (child.activeSelf && child.transform.localPosition.z >= fromZ) {
				DisappearWhenFar far = child.GetComponent<DisappearWhenFar>();
				if (far != null) {
					far.remove();
				} else {
					ObjectPool.instance.PoolObject(child);
				}
			}
		}
	}

	/// <summary>
	/// Removes everything laid and starts over from row 0 with this object back at z 0.
	/// </summary>
	public void quickRestart () {
		removePlaced(_container, 0);
		Vector3 position = transform.localPosition;
		position.z = 0;
		transform.localPosition = position;
		startRun();
	}

	/// <summary>
	/// Lays again every row from the respawn row on, so destroyed obstacles and fallen-into gaps are back.
	/// </summary>
	public void adjustForRespawn (int rowOfDeath) {
		int respawnRow = Mathf.Max(0, rowOfDeath - MovePlayer.TheInstance.respawnRows);
		removePlaced(_container, respawnRow);
		for (int row = respawnRow; row < totRows; row++) {
			layRow(row);
		}
	}
}
