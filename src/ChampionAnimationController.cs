using UnityEngine;

/// <summary>
/// The setup every champion shares: finds the sprite parts, the grab and the status behaviours on the
/// player object's children by name, starts the run, and each frame steps the door, the blinking and
/// the expression timer. The champions change their door sprites and their grab.
/// </summary>
public abstract class ChampionAnimationController : PlayerAnimationController {

	protected virtual void Awake()
	{
		mInstance = this;
		movement = GetComponent<PlayerMovementBehavior>();
		stunned = GetComponent<StunnedBehavior>();
		frozen = GetComponent<FrozenBehavior>();
		whimsy = GetComponent<WhimsyTransformBehavior>();
		fire = GetComponent<FireBehavior>();
		slow = GetComponent<SlowPlayerBehavior>();
		fullSlow = GetComponent<FullSlowPlayerBehavior>();
		relativeMovement = GetComponent<MoveToPositionRelativeToTargetBehavior>();

		Transform sprites = transform.Find("sprites");
		head = sprites.Find("head");
		headMesh = head.GetComponent<MeshRenderer>();
		headAnimator = head.GetComponent<tk2dSpriteAnimator>();
		bodyTransform = sprites.Find("body");
		bodyMesh = bodyTransform.GetComponent<MeshRenderer>();
		bodyAnimator = bodyTransform.GetComponent<tk2dSpriteAnimator>();
		leftArm = sprites.Find("left arm");
		leftArmMesh = leftArm.GetComponent<MeshRenderer>();
		leftArmAnimator = leftArm.GetComponent<tk2dSpriteAnimator>();
		rightArm = sprites.Find("right arm");
		rightArmMesh = rightArm.GetComponent<MeshRenderer>();
		rightArmAnimator = rightArm.GetComponent<tk2dSpriteAnimator>();
		Transform legs = sprites.Find("legs");
		legsMesh = legs.GetComponent<MeshRenderer>();
		legsAnimator = legs.GetComponent<tk2dSpriteAnimator>();
		doorTransform = sprites.Find("door");
		doorSprite = doorTransform.GetComponent<tk2dSprite>();
		doorMesh = doorTransform.GetComponent<MeshRenderer>();
		// The door sprites are named after the prefab, e.g. "piltoverblitz-door-3".
		doorPrefix = name.Replace("(Clone)", string.Empty);
		doorFrameName = "-door-";
		flash = sprites.Find("flash").GetComponent<SetInvisibleAfterAnimationCompleteBehavior>();

		shadow = transform.Find("shadow");
		slowedSmoke = transform.Find("slowed smoke").GetComponent<ParticleSystem>();
		Transform slowedEffect = transform.Find("slowed effect");
		slowedEffectMesh = slowedEffect.GetComponent<MeshRenderer>();
		slowedEffectAnimator = slowedEffect.GetComponent<tk2dSpriteAnimator>();
		smallIceChunksLeft = transform.Find("small ice chunks left").GetComponent<ParticleSystem>();
		smallIceChunksRight = transform.Find("small ice chunks right").GetComponent<ParticleSystem>();

		FindGrab();
	}

	/// <summary>
	/// The hand on its chain, thrown from the right arm's grab position.
	/// </summary>
	protected virtual void FindGrab()
	{
		grab = transform.Find("grab");
		shoot = grab.GetComponent<GrabExpandBehavior>();
		retract = grab.GetComponent<GrabRetractBehavior>();
		chain = transform.Find("sprites/chain");
		grabLocator = rightArm.Find("grab position");
	}

	void OnEnable()
	{
		SetVisible(true);
		PlayRunningAnimation();
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher)
	{
		// The open door holds for timeToCloseDoor before a closing request is let through.
		if(timeUntilDoorClose > 0)
		{
			timeUntilDoorClose -= Time.deltaTime;
		}
		SetDoorSprite();
		BlinkUpdate();
		UpdateExpressionTimer();
	}
}
