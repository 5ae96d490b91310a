using UnityEngine;

[AddComponentMenu("Avoid/Menu/Tween Tester")]
public class TweenTester : MonoBehaviour {
	TweenPosition myTP;
	public TabData tD;
	private bool forward = true;
	// Use this for initialization
	void Start () {
		myTP = GetComponent<TweenPosition>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.A)){
			
			myTP.Play(forward);
			forward = !forward;
			
		}else if(Input.GetKeyUp(KeyCode.S)){
			
			tD.toggle();
			
		}
	}
}
