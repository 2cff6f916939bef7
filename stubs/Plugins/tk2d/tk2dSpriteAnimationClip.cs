// Replaces 2D Toolkit's tk2dSpriteAnimationClip: a named run of frames played at fps frames a
// second, looping or once.
[System.Serializable]
public class tk2dSpriteAnimationClip
{
	public enum WrapMode
	{
		Loop,
		Once,
	}

	public string name = "Default";
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;
}
