// Replaces the project's TweenAnchors tween (an NGUI UITweener): tweens the absolute offsets of
// the widget's anchors, from from to to, each as (left, bottom, right, top).
using UnityEngine;

public class TweenAnchors : UITweener
{
	public Vector4 from;
	public Vector4 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect == null) return;
		Vector4 value = from * (1f - factor) + to * factor;
		rect.leftAnchor.absolute = Mathf.RoundToInt(value.x);
		rect.bottomAnchor.absolute = Mathf.RoundToInt(value.y);
		rect.rightAnchor.absolute = Mathf.RoundToInt(value.z);
		rect.topAnchor.absolute = Mathf.RoundToInt(value.w);
	}
}
