// Replaces 2D Toolkit's tk2dTiledSprite: a sprite repeated over a rectangle of dimensions pixels.
using UnityEngine;

public class tk2dTiledSprite : tk2dBaseSprite
{
	[SerializeField] protected Vector2 _dimensions = new Vector2(50f, 50f);

	public Vector2 dimensions
	{
		get { return _dimensions; }
		set { _dimensions = value; }
	}
}
