// Replaces NGUI's UIButton: on OnClick runs its onClick delegates while enabled; swaps the sprite
// of tweenTarget by state. Disabling it (isEnabled) turns off its collider, so touches miss it.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] protected string mNormalSprite;

	/// <summary>
	/// The sprite of the normal state; at first the sprite's own. Setting it shows it at the next
	/// state change.
	/// </summary>
	public string normalSprite
	{
		get
		{
			if (!mInitDone) OnInit();
			return mNormalSprite;
		}
		set
		{
			if (!mInitDone) OnInit();
			mNormalSprite = value;
		}
	}

	public override bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		UISprite sprite = tweenTarget.GetComponent<UISprite>();
		if (string.IsNullOrEmpty(mNormalSprite) && sprite != null) mNormalSprite = sprite.spriteName;
	}

	protected virtual void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		switch (state)
		{
			case State.Hover: SetSprite(hoverSprite); break;
			case State.Pressed: SetSprite(pressedSprite); break;
			case State.Disabled: SetSprite(disabledSprite); break;
			default: SetSprite(mNormalSprite); break;
		}
	}

	protected void SetSprite(string sprite)
	{
		UISprite target = tweenTarget.GetComponent<UISprite>();
		if (target != null && !string.IsNullOrEmpty(sprite)) target.spriteName = sprite;
	}
}
