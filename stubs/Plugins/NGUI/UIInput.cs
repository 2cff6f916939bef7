// Replaces NGUI's UIInput: a text field. Its label shows the value, or defaultText while the value
// is empty; onChange runs when the value changes. The host types by setting value.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mValue = "";
	[SerializeField] protected string mDefaultText = "";

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			UpdateLabel();
			EventDelegate.Execute(onChange);
		}
	}

	public string defaultText
	{
		get { return mDefaultText; }
		set
		{
			mDefaultText = value;
			UpdateLabel();
		}
	}

	void UpdateLabel()
	{
		if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}
}
