using UnityEngine;

/// <summary>
/// Rolls the ship model around z toward rollAngle on the side it steers, or level when straight,
/// at rollSpeed degrees per second.
/// </summary>
public class SteerShip : MonoBehaviour {
	
	public float rollAngle = 30;
	public float rollSpeed = 180;
	
	private float _roll;
	private float _targetRoll;
	
	public void RollLeft() {
		_targetRoll = rollAngle;
	}
	
	public void RollRight() {
		_targetRoll = -rollAngle;
	}
	
	public void GoStraight() {
		_targetRoll = 0;
	}
	
	/// <summary>
	/// Levels the ship at once.
	/// </summary>
	public void Stop() {
		_targetRoll = 0;
		_roll = 0;
		transform.localEulerAngles = Vector3.zero;
	}
	
	void Update () {
		if (_roll != _targetRoll) {
			_roll = Mathf.MoveTowards(_roll, _targetRoll, rollSpeed * Time.deltaTime);
			transform.localEulerAngles = new Vector3(0, 0, _roll);
		}
	}
}
