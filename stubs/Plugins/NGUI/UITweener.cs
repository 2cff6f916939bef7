// Replaces NGUI's UITweener: the base of the tweens. While enabled it moves a factor from 0 to 1
// (or back) over duration seconds after delay, in real time unless ignoreTimeScale is cleared,
// shapes it with animationCurve and hands it to the tween. At the end it disables itself and runs
// onFinished. Enabling the component plays it.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mStartTime;
	float mDirection = 1f;
	[SerializeField] protected float mFactor = 0f;

	protected virtual void Start()
	{
		Update();
	}

	protected void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;

		if (!mStarted)
		{
			delta = 0f;
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		mFactor += duration > 0f ? mDirection * delta / duration : mDirection;

		if (duration <= 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (animationCurve != null) val = animationCurve.Evaluate(val);
		OnUpdate(val, isFinished);
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	/// <summary>
	/// Plays towards the end (forward) or back towards the start from where the tween stands.
	/// </summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		if (!enabled)
		{
			enabled = true;
			mStarted = false;
		}
		Update();
	}

	/// <summary>
	/// Puts the tween back at the start of the direction it last played in.
	/// </summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}
