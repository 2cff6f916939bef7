using UnityEngine;

/// <summary>
/// Plays the clips of Lulu's pet Pix: hovering, the slow-down it casts while circling the player,
/// and the grab, pull and toss that end with Pix punched back into Lulu.
/// </summary>
public class PixAnimationController : DynamicAnimationController
{
	private static PixAnimationController mInstance;
	public static PixAnimationController instance { get { return mInstance; } }

	public bool isPaused;
	// Set when the player punches Pix; a punched Pix stops slowing the player until the next
	// phase.
	[HideInInspector]
	public bool hasBeenPunchedThisPhase;

	private MeshRenderer bodyMesh;
	private tk2dSpriteAnimator bodyAnimator;
	private PixTossedBodyMovementBehavior tossedMovement;
	private PixPunchedBodyMovementBehavior punchedMovement;

	void Awake()
	{
		mInstance = this;

		bodyMesh = transform.Find("sprites/body").GetComponent<MeshRenderer>();
		bodyAnimator = bodyMesh.GetComponent<tk2dSpriteAnimator>();
		tossedMovement = GetComponent<PixTossedBodyMovementBehavior>();
		punchedMovement = GetComponent<PixPunchedBodyMovementBehavior>();
	}

	void OnEnable()
	{
		isPaused = false;
		hasBeenPunchedThisPhase = false;
		tossedMovement.enabled = false;
		punchedMovement.enabled = false;
		bodyMesh.enabled = true;
		bodyAnimator.Play("idle_body");
	}

	/// <summary>
	/// Plays a clip from its first frame unless it is already playing. Returns whether it started.
	/// </summary>
	private bool PlayBodyClip(string clipName)
	{
		if(bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name == clipName)
		{
			return false;
		}
		bodyAnimator.PlayFromFrame(clipName, 0);
		return true;
	}

	public void PlaySlowDownAnimation(bool enabled)
	{
		PlayBodyClip(enabled ? "slow_down_body" : "idle_body");
	}

	public void PlayGrabbedAnimation()
	{
		PlayBodyClip("grabbed_body");
	}

	public void PlayPulledAnimation()
	{
		PlayBodyClip("pulled_body");
	}

	public void PlayTossedAnimation()
	{
		if(PlayBodyClip("tossed_body"))
		{
			// The toss lasts exactly the clip length; the punch lands when it ends.
			tossedMovement.verticalMovementDuration = bodyAnimator.CurrentClip.frames.Length * (1 / (float)bodyAnimator.CurrentClip.fps);
			tossedMovement.enabled = true;
			bodyAnimator.AnimationCompleted += OnTossedAnimationComplete;
		}
	}

	void OnTossedAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnTossedAnimationComplete;
		if(clip.name == "tossed_body")
		{
			// Punched, Pix flies back across the screen into Lulu (LuluCollisionBehavior).
			hasBeenPunchedThisPhase = true;
			tossedMovement.enabled = false;
			// The toss switched Pix's box off; flying back it must meet Lulu's.
			GetComponent<PixCollisionBehavior>().ReenableBox();
			bodyAnimator.Play("punched_body");
			punchedMovement.enabled = true;
		}
	}

	public override void PauseAllAnimations()
	{
		bodyAnimator.Pause();
		isPaused = true;
	}

	public override void ResumeAllAnimations()
	{
		bodyAnimator.Resume();
		isPaused = false;
	}
}
