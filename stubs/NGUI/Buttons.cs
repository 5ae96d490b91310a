// Replacement for the UI library's buttons and event lists (not the real library): written from how the scripts use them.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A handler put in an onClick/onChange list.</summary>
public class EventDelegate
{
	public Action callback;

	public EventDelegate(Action call)
	{
		callback = call;
	}

	/// <summary>Runs every handler of the list in order.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		for (int i = 0; i < list.Count; i++)
			list[i].callback();
	}
}

/// <summary>Tints the widget of tweenTarget (default: this object) with the hover or default colour.</summary>
public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.9f, 0.9f, 0.9f, 1f);
	protected UIWidget widget;
	Color mDefaultColor;
	bool mDefaultSet;
	bool mInit;

	/// <summary>The resting colour; taken from the widget when first needed unless set before.</summary>
	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { mDefaultColor = value; mDefaultSet = true; }
	}

	protected void Start()
	{
		Init();
	}

	protected void Init()
	{
		if (mInit) return;
		mInit = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		widget = tweenTarget.GetComponent<UIWidget>();
		if (!mDefaultSet) defaultColor = widget != null ? widget.color : Color.white;
	}

	/// <summary>Shows the hover colour while the pointer is over, else the default colour.</summary>
	public virtual void OnHover(bool isOver)
	{
		Init();
		if (widget != null) widget.color = isOver ? hover : defaultColor;
	}
}

/// <summary>A clickable button: runs onClick on the OnClick message while enabled; shows disabledColor while not.</summary>
public class UIButton : UIButtonColor
{
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	public List<EventDelegate> onClick = new List<EventDelegate>();
	[SerializeField] bool mEnabled = true;

	public bool isEnabled
	{
		get { return mEnabled; }
		set { mEnabled = value; UpdateColor(value, false); }
	}

	/// <summary>Same as defaultColor.</summary>
	public Color trueColor
	{
		get { return defaultColor; }
		set { defaultColor = value; }
	}

	/// <summary>Shows the default colour, or disabledColor when shouldBeEnabled is false; changes are always immediate.</summary>
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		Init();
		if (widget != null) widget.color = shouldBeEnabled ? defaultColor : disabledColor;
	}

	public override void OnHover(bool isOver)
	{
		if (isEnabled) base.OnHover(isOver);
	}

	/// <summary>Sent by the scripts' keyboard navigation: shows the selected button as hovered while on.</summary>
	public void keyboardHighLight(bool on)
	{
		OnHover(on);
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

/// <summary>Keyboard neighbours of a button (plain data; myUIButtonKeys handles the keys).</summary>
public class UIButtonKeys : MonoBehaviour
{
	public UIButtonKeys selectOnUp;
	public UIButtonKeys selectOnDown;
	public UIButtonKeys selectOnLeft;
	public UIButtonKeys selectOnRight;
	public UIButtonKeys selectOnClick;
}
