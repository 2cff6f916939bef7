// Replaces NGUI's UIToggle: a checkbox whose value flips on OnClick; onChange runs on each change.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected bool mIsActive;

	public bool value
	{
		get { return mIsActive; }
		set
		{
			if (mIsActive == value) return;
			mIsActive = value;
			EventDelegate.Execute(onChange);
		}
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}
}
