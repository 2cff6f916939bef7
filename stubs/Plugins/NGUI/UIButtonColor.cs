// Replaces NGUI's UIButtonColor: tints the widget of tweenTarget by the button's state (normal,
// pressed, disabled). The colour is set at once; nothing is faded.
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;

	protected Color mDefaultColor;
	protected bool mInitDone;
	protected State mState = State.Normal;

	/// <summary>
	/// The colour of the normal state; at first the widget's own colour.
	/// </summary>
	public Color defaultColor
	{
		get
		{
			if (!mInitDone) OnInit();
			return mDefaultColor;
		}
		set
		{
			if (!mInitDone) OnInit();
			mDefaultColor = value;
		}
	}

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	protected virtual void Awake()
	{
		if (!mInitDone) OnInit();
	}

	protected virtual void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
		if (widget != null) mDefaultColor = widget.color;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
	}

	public virtual void SetState(State state, bool instant)
	{
		if (!mInitDone) OnInit();
		mState = state;
		UpdateColor(instant);
	}

	/// <summary>
	/// Gives the widget the colour of the current state.
	/// </summary>
	public void UpdateColor(bool instant)
	{
		if (!mInitDone) OnInit();
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
		if (widget == null) return;
		switch (mState)
		{
			case State.Hover: widget.color = hover; break;
			case State.Pressed: widget.color = pressed; break;
			case State.Disabled: widget.color = disabledColor; break;
			default: widget.color = mDefaultColor; break;
		}
	}
}
