// Replaces 2D Toolkit's tk2dSpriteAnimationFrame: one frame of a clip, the sprite it shows (a
// placeholder frame without a collection leaves the sprite as it is).
[System.Serializable]
public class tk2dSpriteAnimationFrame
{
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
}
