using UnityEngine;

/// <summary>
/// Plays the boss's clips on its body sprite: running, its attacks, lane jumps, the grab, pull,
/// toss and punch sequence and the defeat. Clip ends drive the boss's behaviours onward.
/// </summary>
public class LuluAnimationController : SingleSpriteBossAnimationController
{
	private static LuluAnimationController mInstance;
	public static LuluAnimationController instance { get { return mInstance; } }

	protected override BossAttackManager bossManager { get { return LuluBossManager.instance; } }

	public float timeForPixToReturn;

	private Transform pixTransform;
	private MoveToObjectAndAttachAsChildBehavior pixMovement;
	private Vector3 pixPositionOnLulu;

	private LuluMoveTowardsPlayerBehavior movement;

	void Awake()
	{
		mInstance = this;

		tossedMovement = GetComponent<LuluTossedBodyMovementBehavior>();
		punchedMovement = GetComponent<LuluPunchedBodyMovementBehavior>();
		movement = GetComponent<LuluMoveTowardsPlayerBehavior>();
		FindBodyAndShadow("lulu");
	}

	public void PlayChargeWhimsyAnimation(bool shouldFireWhimsy)
	{
		// Whimsy and the plain stun shot have their own charge clips.
		PlayBodyClip(shouldFireWhimsy ? "charge_whimsy_body" : "charge_shot_body");
	}

	public void PlayFireWhimsyAnimation()
	{
		BPRSoundManager.instance.PlaySound(Constants.instance.LULU_CAST_WHIMSY_SOUND);
		PlayBodyClip("fire_whimsy_body");
	}

	public void PlayTurnBackToRightAnimation()
	{
		if(PlayBodyClip("turn_back_to_right_body"))
		{
			bodyAnimator.AnimationCompleted += OnTurnBackToRightAnimationComplete;
		}
	}

	void OnTurnBackToRightAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnTurnBackToRightAnimationComplete;
		if(clip.name == "turn_back_to_right_body")
		{
			PlayRunningAnimation();
		}
	}

	/// <summary>
	/// Caches Pix once it has been spawned onto the boss, and where it sits on her.
	/// </summary>
	public void SetPixInfo()
	{
		pixTransform = myTransform.Find("pix(Clone)");
		pixMovement = pixTransform.GetComponent<MoveToObjectAndAttachAsChildBehavior>();
		pixPositionOnLulu = pixTransform.localPosition;
	}

	/// <summary>
	/// Sends Pix back from the player to its seat on the boss.
	/// </summary>
	public void MovePixToLulu()
	{
		if(pixTransform != null && pixTransform.parent != myTransform)
		{
			pixTransform.GetComponent<RotateAroundTargetBehavior>().enabled = false;
			pixMovement.target = myTransform;
			pixMovement.localPositionOnArrival = pixPositionOnLulu;
			pixMovement.timeToArrive = timeForPixToReturn;
			pixMovement.enabled = true;
		}
	}

	protected override void SetTossDuration(float duration)
	{
		((LuluTossedBodyMovementBehavior)tossedMovement).verticalMovementDuration = duration;
	}

	protected override void ResumeMovement()
	{
		movement.ResetNumPorosGrabbed();
		movement.enabled = true;
	}

	/// <summary>
	/// Lulu keeps to her track, so she runs on and is ready for her next action at once.
	/// </summary>
	protected override void ReturnAfterPunch()
	{
		PlayRunningAnimation();
		bossManager.SetNewAction();
		bossManager.isBeingHit = false;
	}

	protected override void StartDefeatBlink()
	{
		GetComponent<LuluBlinkAndDestroyBehavior>().enabled = true;
	}
}
