// Replaces NGUI's UIPanel: a group of widgets with its own alpha (0..1).
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] protected float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
