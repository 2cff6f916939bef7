using UnityEngine;

/// <summary>
/// Plays the boss's clips on its body sprite: running, its attacks, lane jumps, the grab, pull,
/// toss and punch sequence and the defeat. Clip ends drive the boss's behaviours onward.
/// </summary>
public class VeigarAnimationController : SingleSpriteBossAnimationController
{
	private static VeigarAnimationController mInstance;
	public static VeigarAnimationController instance { get { return mInstance; } }

	protected override BossAttackManager bossManager { get { return VeigarBossManager.instance; } }

	private Transform myTransform;

	private VeigarMoveTowardsPlayerBehavior movement;

	void Awake()
	{
		mInstance = this;

		myTransform = transform;
		bodyMesh = myTransform.Find("sprites/body").GetComponent<MeshRenderer>();
		bodySprite = bodyMesh.GetComponent<tk2dSprite>();
		bodyAnimator = bodyMesh.GetComponent<tk2dSpriteAnimator>();
		bodyBlink = bodyMesh.GetComponent<BlinkBehavior>();

		tossedMovement = GetComponent<VeigarTossedBodyMovementBehavior>();
		punchedMovement = GetComponent<VeigarPunchedBodyMovementBehavior>();
		movement = GetComponent<VeigarMoveTowardsPlayerBehavior>();
		moveToLane = GetComponent<MoveToLaneBehavior>();

		// The resting shadow height is read from the prefab, since this object's shadow may have
		// been moved by an earlier fight.
		Transform prefabShadow = PrefabManager.instance.ObjectPool("veigar").GetPrefab().transform.FindChildRecursive("shadow");
		originalShadowY = prefabShadow.localPosition.y;

		shadow = GetComponent<ShadowBehavior>();
		shadow.followParent = true;
		shadow.followBlitz = false;
		shadow.baseY = originalShadowY;
		shadow.enabled = true;

		shadowMesh = myTransform.FindChildRecursive("shadow").GetComponent<MeshRenderer>();
	}

	void OnEnable()
	{
		isPaused = false;
		SetColor(Color.white);
		PlayRunningAnimation();
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	public void PlayChargePrimordialBurstAnimation()
	{
		PlayBodyClip("charge_primordial_burst_body");
	}

	public void PlayFirePrimordialBurstAnimation()
	{
		if(PlayBodyClip("fire_primordial_burst_body"))
		{
			bodyAnimator.AnimationCompleted += OnFirePrimordialBurstAnimationComplete;
		}
	}

	void OnFirePrimordialBurstAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnFirePrimordialBurstAnimationComplete;
		if(clip.name == "fire_primordial_burst_body")
		{
			PlayRunningAnimation();
		}
	}

	protected override void SetTossDuration(float duration)
	{
		((VeigarTossedBodyMovementBehavior)tossedMovement).verticalMovementDuration = duration;
	}

	protected override void ResumeMovement()
	{
		movement.ResetNumPorosGrabbed();
		movement.enabled = true;
	}

	protected override void StartDefeatBlink()
	{
		GetComponent<VeigarBlinkAndDestroyBehavior>().enabled = true;
	}
}
