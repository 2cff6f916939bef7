/*
 * While enabled, slows the player by setting the movement speed factor to slowFactor. Unless
 * deadly venom is active, it also shows a pooled slow effect that follows the player and plays a
 * stun sound chosen by base champion. Each tick plays the hit expression. After timeToSlowFor
 * seconds, or half that with RuneOfTenacity, it restores a factor of 1, lets the effect unspawn
 * after its animation, raises OnFinished and disables itself. A negative timeToSlowFor never
 * expires.
 */
using System;
using UnityEngine;

public class SlowPlayerBehavior : MonoBehaviour
{
	public event EventHandler OnFinished;
	public delegate void EventHandler(GameObject e);
	
	public float timeToSlowFor;
	public float slowFactor;

	private Transform myTransform;
	private PlayerMovementBehavior movement;
	private DeadlyVenomBehavior deadlyVenom;

	private GameObjectPool slowEffectPool;

	private float currentTime;

	private GameObject slowEffect;

	private void Awake()
	{
		myTransform = transform;
		movement = GetComponent<PlayerMovementBehavior>();
		deadlyVenom = GetComponent<DeadlyVenomBehavior>();
	}

	private void OnEnable()
	{
		if(slowEffectPool == null)
			slowEffectPool = PrefabManager.instance.ObjectPool("slowEffect");

		currentTime = 0f;
		movement.speedFactor = slowFactor;
		// A deadly venom count above zero skips the effect and sound; the slow itself still
		// applies.
		if(deadlyVenom.num <= 0)
		{
		// If the previous effect is still active it is reused instead of spawned again: a pending
		// unspawn is cancelled and the start animation replayed, so a repeated slow keeps one
		// visual.
		if(slowEffect == null || !slowEffect.activeSelf)
		{
		slowEffect = slowEffectPool.Spawn();
		
		Transform t = slowEffect.transform;
		t.position = new Vector3(myTransform.position.x, myTransform.position.y + 0.2f, -3);
		FollowTargetScript slowEffectFollower = t.GetComponent<FollowTargetScript>();
		// The target is assigned while the follower is disabled, so re-enabling it runs its enable
		// logic with the player as target.
		slowEffectFollower.enabled = false;
		slowEffectFollower.target = myTransform;
		slowEffectFollower.enabled = true;
		t.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
		t.GetComponent<tk2dSpriteAnimator>().Play("slow_effect_start");

		if(ChampionManager.instance.currentBaseChampion == Enums.BasePlayableChampions.Blitz)
		{
		  BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_STUN_SOUND, 0.5f, null);	
		}
		else
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.NAUTILUS_STUN_SOUND, 0.5f, null);	
		}


		}
		else
		{
			if(slowEffect.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled)
			{
				slowEffect.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
				slowEffect.GetComponent<tk2dSpriteAnimator>().Play("slow_effect_start");
			}
		}
		}

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;

		PlayerAnimationController.instance.PlayExpression(Enums.ExpressionType.Hit, Enums.ExpressionPriority.SlowedPlayer);

		// Reasserting the factor each tick restores the slow if other code changed it meanwhile.
		if(movement.speedFactor != slowFactor)
		{
			movement.speedFactor = slowFactor;
		}
		
		if(timeToSlowFor >= 0f)
		{
			// Example: timeToSlowFor 2 with RuneOfTenacity ends after 1 second, and after 2
			// seconds without it.
			if(currentTime >= timeToSlowFor * (UpgradeManager.instance.UpgradesContain(Enums.UpgradeNames.RuneOfTenacity) ? 0.5f : 1f))
			{
				movement.speedFactor = 1f;
				PlayerAnimationController.instance.PlayExpression(Enums.ExpressionType.Normal, Enums.ExpressionPriority.None);

				DissipateEffect();

				if(OnFinished != null)	
					OnFinished(gameObject);

				enabled = false;
			}	
		}
	}

	/// <summary>
	/// This only restores the speed factor; the timer, effect and enabled state stay as they are.
	/// </summary>
	public void ResetSpeed()
	{
		movement.speedFactor = 1f;	
	}

	/// <summary>
	/// The effect is not removed at once; enabling its unspawn-after-animation behaviour lets it
	/// finish its animation first.
	/// </summary>
	public void DissipateEffect()
	{
		if(slowEffect != null)
			slowEffect.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;

	}

}
