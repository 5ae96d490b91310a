// Replacement for the UI library's input controls (not the real library): written from how the scripts use them.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A 0..1 slider; a change runs onChange with UISlider.current set to it.</summary>
public class UISlider : MonoBehaviour
{
	/// <summary>The slider whose onChange is running.</summary>
	public static UISlider current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			UISlider before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}
}

/// <summary>An on/off toggle; turning one on turns off the others of its non-zero group.</summary>
public class UIToggle : MonoBehaviour
{
	/// <summary>The toggle whose onChange is running.</summary>
	public static UIToggle current;
	static List<UIToggle> list = new List<UIToggle>();
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (value == mValue) return;
			if (value && group != 0)
			{
				foreach (UIToggle t in list.ToArray())
					if (t != this && t.group == group) t.value = false;
			}
			mValue = value;
			UIToggle before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}

	void Awake()
	{
		list.Add(this);
	}

	void OnDestroy()
	{
		list.Remove(this);
	}
}

/// <summary>A list of choices; a change sends OnSelectionChange(value) to eventReceiver (or this object) and runs onChange.</summary>
public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mValue;

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == mValue) return;
			mValue = value;
			(eventReceiver != null ? eventReceiver : gameObject).SendMessage("OnSelectionChange", value, SendMessageOptions.DontRequireReceiver);
			EventDelegate.Execute(onChange);
		}
	}
}

/// <summary>A text box; setting value shows it on label and sends OnInput(text) to this object.</summary>
public class UIInput : MonoBehaviour
{
	public UILabel label;
	[SerializeField] string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value;
			if (label != null) label.text = value;
			SendMessage("OnInput", value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
