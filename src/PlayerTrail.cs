using UnityEngine;

/// <summary>
/// The ship's trail: its time (length) is timePerSpeed seconds per unit of speed, eased at
/// easeRate seconds per second.
/// </summary>
public class PlayerTrail : MonoBehaviour {
	
	public float timePerSpeed = 0.05f;
	public float easeRate = 0.5f;
	public float boostWidth = 2;
	public float boostTime = 0.5f;
	
	private TrailRenderer _trail;
	private float _targetTime;
	private float _width;
	
	void Awake () {
		_trail = GetComponentInChildren<TrailRenderer>();
		_width = _trail.startWidth;
	}
	
	public void setLengthNow(float speed) {
		_targetTime = speed * timePerSpeed;
		_trail.time = _targetTime;
	}
	
	public void setLength(float speed) {
		_targetTime = speed * timePerSpeed;
	}
	
	public void turnOff() {
		_targetTime = 0;
		_trail.time = 0;
	}
	
	/// <summary>
	/// Widens the trail by boostWidth for boostTime seconds.
	/// </summary>
	public void boostEffect() {
		_trail.startWidth = _width * boostWidth;
		Invoke("endBoost", boostTime);
	}
	
	private void endBoost() {
		_trail.startWidth = _width;
	}
	
	void Update () {
		if (_trail.time != _targetTime) {
			_trail.time = Mathf.MoveTowards(_trail.time, _targetTime, easeRate * Time.deltaTime);
		}
	}
}
