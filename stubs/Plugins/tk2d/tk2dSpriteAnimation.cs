// Replaces 2D Toolkit's tk2dSpriteAnimation: a library of clips.
using UnityEngine;

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	/// <summary>
	/// The clip named name, or null.
	/// </summary>
	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		for (int i = 0; i < clips.Length; i++)
			if (clips[i] != null && clips[i].name == name) return clips[i];
		return null;
	}
}
