// Replaces NGUI's UILabel: a widget that shows a text (kept, not drawn).
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] protected string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}
