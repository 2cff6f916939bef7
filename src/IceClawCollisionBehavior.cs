/*
 * Lets an ice claw freeze what it strikes and hold the game in soft pause for a set time. In poro
 * mode, a poro clone it touches has its ice behaviour enabled. Otherwise a ground obstacle hit box
 * freezes its parent from the front, plays the claw hit animation and queues a boss-attack hit
 * event. Either hit spawns a pooled effect, sets the global soft pause and enables this component,
 * whose SoftUpdate lifts the pause and disables itself after timeToStayPausedOnHit.
 */
using UnityEngine;

/// <summary>
/// Single handles both cases of the ice claw hitting a poro or a ground obstacle. In order to freeze the poro.
/// </summary>
public class IceClawCollisionBehavior : MonoBehaviour 
{
	#region INSPECTOR AND PUBLIC VARS
	public bool checkForPoros;
	/// <summary>
	/// The number of seconds this object will stay paused after it hits a poro or obstacle.
	/// </summary>
	public float timeToStayPausedOnHit;
	#endregion
	#region PROTECTED AND PRIVATE VARS
	private tk2dSpriteAnimator clawAnimator;
	private GameObjectPool hitEffectPool;
	private float currentTime;
	#endregion
	private void Awake()
	{
		// Only claws whose name contains "New" get an animated claw child; for the others
		// clawAnimator stays null.
		if (gameObject.name.Contains("New"))
		{
			clawAnimator = base.transform.FindChild("claw").GetComponent<tk2dSpriteAnimator>();
		}
		hitEffectPool = PrefabManager.instance.ObjectPool("iceClawHitEffect");
	}

	/// <summary>
	/// The timer restarts only when the component goes from disabled to enabled, so a hit while it
	/// is already enabled keeps counting from the earlier start.
	/// </summary>
	private void OnEnable()
	{
		currentTime = 0f;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}

	private void SoftUpdate(GameObject e)
	{
		currentTime += Time.deltaTime;
		if (currentTime >= timeToStayPausedOnHit)
		{
			// Disabling the component removes the handler in OnDisable.
			SoftPauseScript.softPaused = false;
			enabled = false;
		}
	}

	void OnTriggerEnter(Collider trig)
	{
		if (checkForPoros && trig.name == "poro(Clone)")
		{
			trig.GetComponent<IcePoroBehavior>().enabled = true;
			CreateHitEffect(trig);
			BPRSoundManager.instance.PlaySound(Constants.instance.PORO_ICE_CLAW_HIT_SOUND);
			SoftPauseScript.softPaused = true;
			enabled = true;
		}
		// hit the ground obstacle hit box
		else if (!checkForPoros && trig.name.Contains("ground obstacle hit box"))
		{
			trig.transform.parent.GetComponent<FrozenBehavior>().fromBehind = false;
			trig.transform.parent.GetComponent<FrozenBehavior>().enabled = true;
			if (clawAnimator != null)
			{
				// The handler is added on each hit and removed in OnClawAnimationComplete, so the
				// idle clip follows the hit clip once.
				clawAnimator.AnimationCompleted += OnClawAnimationComplete;
				clawAnimator.Play("claw_hit");
			}

			CreateHitEffect(trig, true);
			BPRSoundManager.instance.PlaySound(Constants.instance.ICE_CLAW_HIT_PLAYER_SOUND);
			SoftPauseScript.softPaused = true;
			enabled = true;

			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}

	void CreateHitEffect(Collider trig, bool player = false)
	{
		GameObject effect = hitEffectPool.Spawn(trig.transform.position);
		// Hits on the player's obstacle get a larger effect shifted by -0.05 and 0.2. Poro hits
		// keep the spawn position apart from the 0.01 depth shift.
		effect.transform.Translate(player ? -0.05f : 0f, player ? 0.2f : 0f, 0.01f);
		FollowTargetScript follow = effect.GetComponent<FollowTargetScript>();
		// The follower is disabled while its target changes and then re-enabled.
		follow.enabled = false;
		follow.target = trig.transform;
		follow.enabled = true;
		float scale = player ? 2f : 1.5f;
		effect.GetComponent<tk2dSprite>().scale = new Vector3(scale, scale, 1f);
		effect.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
	}

	void OnClawAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		clawAnimator.AnimationCompleted -= OnClawAnimationComplete;
		clawAnimator.Play("claw_idle");
	}
}
