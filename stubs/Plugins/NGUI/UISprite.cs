// Replaces NGUI's UISprite: a widget showing the atlas sprite named spriteName (the name is kept;
// the art is a placeholder).
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] protected string mSpriteName;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}
