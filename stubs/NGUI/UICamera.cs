// Replacement for the UI library's event camera (not the real library): written from how the scripts use it.
using UnityEngine;

/// <summary>
/// Put on the UI camera's object: keeps the selected object and sends it the host's navigation and cancel
/// keys as OnKey(KeyCode). The submit keys (Return, joystick button 0) press it instead: OnClick at their
/// release, if it is still the selected object (a script that handles Return itself may move the selection).
/// </summary>
public class UICamera : MonoBehaviour
{
	static GameObject mSelected, mPressed;
	static readonly KeyCode[] submitKeys = { KeyCode.Return, KeyCode.JoystickButton0 };
	static readonly KeyCode[] keys = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.Tab, KeyCode.Escape };

	/// <summary>The object keys go to; a change sends OnSelect(false) to the old one and OnSelect(true) to the new one.</summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			if (mSelected != null) mSelected.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			mSelected = value;
			if (mSelected != null) mSelected.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>Replacement-only: the host clicks go, which gets OnClick unless it is a disabled UIButton.</summary>
	public static void Click(GameObject go)
	{
		UIButton button = go.GetComponent<UIButton>();
		if (button == null || button.isEnabled) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	void Update()
	{
		// Cleared once clicked, so a second UI camera does not click again.
		foreach (KeyCode key in submitKeys)
		{
			if (Input.GetKeyDown(key)) mPressed = mSelected;
			if (Input.GetKeyUp(key) && mPressed != null && mPressed == mSelected)
			{
				mPressed = null;
				Click(mSelected);
			}
		}
		foreach (KeyCode key in keys)
		{
			if (Input.GetKeyDown(key) && mSelected != null)
				mSelected.SendMessage("OnKey", key, SendMessageOptions.DontRequireReceiver);
		}
	}
}
