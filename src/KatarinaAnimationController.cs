using UnityEngine;

/// <summary>
/// Plays the boss's clips on its body sprite: running, its attacks, lane jumps, the grab, pull,
/// toss and punch sequence and the defeat. Clip ends drive the boss's behaviours onward.
/// </summary>
public class KatarinaAnimationController : SingleSpriteBossAnimationController
{
	private static KatarinaAnimationController mInstance;
	public static KatarinaAnimationController instance { get { return mInstance; } }

	protected override BossAttackManager bossManager { get { return KatarinaBossManager.instance; } }

	private KatarinaMoveTowardsPlayerBehavior movement;

	void Awake()
	{
		mInstance = this;

		tossedMovement = GetComponent<KatarinaTossedBodyMovementBehavior>();
		punchedMovement = GetComponent<KatarinaPunchedBodyMovementBehavior>();
		movement = GetComponent<KatarinaMoveTowardsPlayerBehavior>();
		FindBodyAndShadow("katarina");
	}

	public void PlayDaggerTossAnimation()
	{
		BPRSoundManager.instance.PlaySound(Constants.instance.KATARINA_DAGGER_TOSS_SOUND);
		if(PlayBodyClip("dagger_toss_body"))
		{
			bodyAnimator.AnimationCompleted += OnDaggerTossAnimationComplete;
		}
	}

	void OnDaggerTossAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnDaggerTossAnimationComplete;
		if(clip.name == "dagger_toss_body")
		{
			// The dagger leaves toward the player as the toss ends, then she hops away.
			ShootAtPlayer("katarinaDagger");
			GetComponent<KatarinaDaggerTossBehavior>().ExecuteHop();
			PlayRunningAnimation();
		}
	}

	public void PlayDeathLotusAnimation()
	{
		PlayBodyClip("death_lotus_body");
	}

	public void PlayShunpoRunAnimation()
	{
		PlayBodyClip("shunpo_run_body");
	}

	public void PlayShunpoAttackAnimation()
	{
		if(PlayBodyClip("shunpo_attack_body"))
		{
			bodyAnimator.AnimationCompleted += OnShunpoAttackAnimationComplete;
		}
	}

	void OnShunpoAttackAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnShunpoAttackAnimationComplete;
		if(clip.name == "shunpo_attack_body")
		{
			GetComponent<KatarinaShunpoBehavior>().FinishAttack();
			PlayRunningAnimation();
		}
	}

	/// <summary>
	/// Puffs smoke where the boss stands as she vanishes or reappears.
	/// </summary>
	public GameObject CreateShunpoSmoke()
	{
		GameObject smoke = PrefabManager.instance.ObjectPool("shunpoSmoke").Spawn(myTransform.position);
		smoke.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("shunpo_smoke_start", 0);
		return smoke;
	}

	protected override void SetTossDuration(float duration)
	{
		((KatarinaTossedBodyMovementBehavior)tossedMovement).verticalMovementDuration = duration;
	}

	protected override void ResumeMovement()
	{
		movement.ResetNumPorosGrabbed();
		movement.enabled = true;
	}

	protected override void StartDefeatBlink()
	{
		GetComponent<KatarinaBlinkAndDestroyBehavior>().enabled = true;
	}
}
