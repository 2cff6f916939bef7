using UnityEngine;

/// <summary>
/// Animation contract of a grabbable boss: lane jumps, the grab, pull, toss and punch sequence,
/// blinking and visibility. Running clips differ per boss and stay in each subclass.
/// </summary>
public abstract class BossAnimationController : DynamicAnimationController {
	// True only during the main jump clip; MoveToLaneBehavior waits for it before moving lanes.
	[HideInInspector]
	public bool isJumping;

	public abstract void PlayJumpingAnimation();

	/// <summary>
	/// A boss without an entrance of its own just appears.
	/// </summary>
	public virtual void PlayEntranceAnimation() {
		SetVisible(true);
	}

	public abstract void PlayGrabbedAnimation();
	public abstract void PlayPulledAnimation();
	public abstract void PlayTossedAnimation();
	public abstract void PlayPunchedAnimation();
	protected abstract void SetColor(Color color);
	public abstract void SetBlinkEnabled(bool enabled, float time = 0f);
	public abstract void SetVisible(bool visible);

	/// <summary>
	/// Keeps the clips' frame rate in step with the game speed; the bosses that keep their clips'
	/// own rates override it with nothing.
	/// </summary>
	protected virtual void UpdateFPS(float desiredFPS = 20f) {
	}
}
