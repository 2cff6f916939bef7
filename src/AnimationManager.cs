using UnityEngine;

/// <summary>
/// Acts on every sprite animation at once.
/// </summary>
public static class AnimationManager
{
	/// <summary>
	/// Freezes every sprite animator in the scene on its current frame.
	/// </summary>
	public static void pause()
	{
		foreach (tk2dSpriteAnimator animator in Object.FindObjectsOfType<tk2dSpriteAnimator>())
		{
			animator.Pause();
		}
	}
}
