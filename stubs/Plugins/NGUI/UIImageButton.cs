// Replaces NGUI's UIImageButton: shows the pressed sprite on its target while pressed and the
// normal one otherwise.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string pressedSprite;

	void OnPress(bool pressed)
	{
		if (target != null) target.spriteName = pressed ? pressedSprite : normalSprite;
	}
}
