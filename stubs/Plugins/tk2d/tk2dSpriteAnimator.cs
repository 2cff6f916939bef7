// Replaces 2D Toolkit's tk2dSpriteAnimator: plays the clips of its Library on the sprite beside
// it. The clip time advances by the clip's fps (taken when the clip is played) on the game's time;
// Loop clips wrap, Once clips stop on their last frame and raise AnimationCompleted, whose handlers
// may remove themselves and play the next clip.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	[SerializeField] tk2dSpriteAnimation library;
	[SerializeField] int defaultClipId;
	public bool playAutomatically;

	/// <summary>
	/// Raised when a Once clip reaches its end.
	/// </summary>
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	tk2dSpriteAnimationClip currentClip;
	float clipTime;
	float clipFps = 30f;
	int previousFrame = -1;
	bool playing;
	bool paused;

	public tk2dSpriteAnimation Library
	{
		get { return library; }
		set { library = value; }
	}

	public tk2dSpriteAnimationClip DefaultClip
	{
		get { return library != null && defaultClipId >= 0 && defaultClipId < library.clips.Length ? library.clips[defaultClipId] : null; }
	}

	public tk2dSpriteAnimationClip CurrentClip
	{
		get { return currentClip; }
	}

	/// <summary>
	/// The frame of the current clip shown.
	/// </summary>
	public int CurrentFrame
	{
		get
		{
			if (currentClip == null || currentClip.frames.Length == 0) return 0;
			int frame = (int)clipTime;
			if (currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop) return frame % currentClip.frames.Length;
			return Mathf.Clamp(frame, 0, currentClip.frames.Length - 1);
		}
	}

	public float ClipTimeSeconds
	{
		get { return clipFps > 0f ? clipTime / clipFps : 0f; }
	}

	void Start()
	{
		if (playAutomatically) Play(DefaultClip);
	}

	void Update()
	{
		UpdateAnimation(Time.deltaTime);
	}

	/// <summary>
	/// Whether the clip of that name is the one playing.
	/// </summary>
	public bool IsPlaying(string name)
	{
		return playing && currentClip != null && currentClip.name == name;
	}

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		return library != null ? library.GetClipByName(name) : null;
	}

	/// <summary>
	/// Plays the current clip again from its start, or the default clip.
	/// </summary>
	public void Play()
	{
		Play(currentClip != null ? currentClip : DefaultClip);
	}

	public void Play(string name)
	{
		PlayFrom(name, 0f);
	}

	public void Play(tk2dSpriteAnimationClip clip)
	{
		PlayFrom(clip, 0f);
	}

	public void PlayFrom(float clipStartTime)
	{
		PlayFrom(currentClip != null ? currentClip : DefaultClip, clipStartTime);
	}

	public void PlayFrom(string name, float clipStartTime)
	{
		tk2dSpriteAnimationClip clip = GetClipByName(name);
		if (clip == null)
		{
			Debug.LogError(string.Format("Unable to find clip named '{0}' in library", name));
			return;
		}
		PlayFrom(clip, clipStartTime);
	}

	/// <summary>
	/// Plays clip from clipStartTime seconds in.
	/// </summary>
	public void PlayFrom(tk2dSpriteAnimationClip clip, float clipStartTime)
	{
		if (clip == null) return;
		currentClip = clip;
		clipFps = clip.fps;
		clipTime = clipStartTime * clipFps;
		playing = true;
		paused = false;
		previousFrame = -1;
		if (clip.frames.Length > 0) SetFrame(CurrentFrame);
	}

	/// <summary>
	/// Plays the clip named name from frame frame.
	/// </summary>
	public void PlayFromFrame(string name, int frame)
	{
		tk2dSpriteAnimationClip clip = GetClipByName(name);
		if (clip == null)
		{
			Debug.LogError(string.Format("Unable to find clip named '{0}' in library", name));
			return;
		}
		PlayFrom(clip, clip.fps > 0f ? frame / clip.fps : 0f);
	}

	public void Stop()
	{
		playing = false;
		paused = false;
	}

	/// <summary>
	/// Stops and shows the first frame of the current clip.
	/// </summary>
	public void StopAndResetFrame()
	{
		Stop();
		clipTime = 0f;
		previousFrame = -1;
		if (currentClip != null && currentClip.frames.Length > 0) SetFrame(0);
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	void UpdateAnimation(float deltaTime)
	{
		if (!playing || paused || currentClip == null) return;
		clipTime += deltaTime * clipFps;
		int length = currentClip.frames.Length;
		if (currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && (int)clipTime >= length)
		{
			clipTime = Mathf.Max(length - 1, 0);
			if (length > 0) SetFrame(length - 1);
			playing = false;
			if (AnimationCompleted != null) AnimationCompleted(this, currentClip);
			return;
		}
		if (length > 0) SetFrame(CurrentFrame);
	}

	/// <summary>
	/// Shows frame of the current clip on the sprite.
	/// </summary>
	void SetFrame(int frame)
	{
		if (frame == previousFrame) return;
		previousFrame = frame;
		tk2dSpriteAnimationFrame f = currentClip.frames[frame];
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
		if (f != null && f.spriteCollection != null && sprite != null) sprite.SetSprite(f.spriteCollection, f.spriteId);
	}
}
