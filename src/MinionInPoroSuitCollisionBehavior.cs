using UnityEngine;
using System.Collections.Generic;

public class MinionInPoroSuitCollisionBehavior : GrabbableCollisionBehavior {
	public bool hasStartedSqueeze, hasBeenSqueezed, hasBeenPulled;
	private Transform myTransform, playerTransform;
	private GameObjectPool pool;
	public bool hasCollided;
	private RunAwayFromPlayerBehavior run;
	private FollowTargetScript follow;
	private BoxCollider box;
	private AdjustZPositionBasedOnYPosition adjustZ;
	private ShadowBehavior shadow;
	private tk2dSpriteAnimator animator;

	/// <summary>
	/// Caches the player, the pool matching this prefab's name without "(Clone)", and sibling
	/// components, so every later handler assumes they exist.
	/// </summary>
	void Awake() {
		myTransform = transform;

		GameObject player = ChampionManager.instance.player;
		playerTransform = player.transform;

		// Pool lookup uses the prefab name; if no pool is returned, DestroySelf falls back to
		// Destroy.
		pool = PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty));

		hasCollided = false;
		hasStartedSqueeze = false;
		hasBeenSqueezed = false;
		hasBeenPulled = false;

		run = GetComponent<RunAwayFromPlayerBehavior>();
		follow = GetComponent<FollowTargetScript>();
		box = GetComponent<BoxCollider>();
		adjustZ = GetComponent<AdjustZPositionBasedOnYPosition>();
		shadow = GetComponent<ShadowBehavior>();
		animator = GetComponent<tk2dSpriteAnimator>();
	}

	/// <summary>
	/// Pooled objects keep field values between spawns, so the flags must be cleared on every
	/// enable, not only in Awake.
	/// </summary>
	void OnEnable() {
		hasCollided = false;
		hasStartedSqueeze = false;
		hasBeenSqueezed = false;
		hasBeenPulled = false;
	}

	void OnTriggerEnter(Collider trig) {
		// Collisions are ignored while a boss is being summoned or hit, or once the player has no
		// lives left.
		if(!GameManager.instance.isSummoningBoss && !BossManager.instance.bossIsBeingHit && HealthManager.instance.lives > 0) {
			CheckCollision(trig.gameObject);
		}
	}

	/// <summary>
	/// Stay repeats the same check as Enter; the hasCollided and hasStartedSqueeze flags keep the
	/// stun from firing every frame.
	/// </summary>
	void OnTriggerStay(Collider trig) {
		if(!GameManager.instance.isSummoningBoss && !BossManager.instance.bossIsBeingHit && HealthManager.instance.lives > 0) {
			CheckCollision(trig.gameObject);
		}
	}
	
	/// <summary>
	/// Dispatches on the other collider's name, so renaming a hit box object silently disables that
	/// branch.
	/// </summary>
	private void CheckCollision(GameObject trig) {
		if(trig.name.Contains("obstacle hit box")) { //hit obstacle
			if(!hasStartedSqueeze) { //not currently hit
				if(!hasCollided) { //not already an obstacle
					hasCollided = true;
					
					//stun
					StunnedBehavior stun = trig.transform.parent.GetComponent<StunnedBehavior>();
					stun.enabled = true;
					
					animator.PlayFrom("attack", 0);
					// The handler removes itself on completion, so each attack adds exactly one
					// subscription.
					animator.AnimationCompleted += OnAttackAnimationComplete;
				}
			}
		}
		else if(trig.name.Contains("poro hit box")) {
			//if being thrown, crash into minions
			if(hasBeenSqueezed && !hasCollided) {
				hasCollided = true;
				
				// A squeezed minion touching another minion is thrown; disabling the box stops it
				// re-triggering this branch.
				TossSelf();
				box.enabled = false;
			}
		}
		else if(trig.name.Contains("powerup wave")) {
            MoveWaveAlongScreenBehavior wave = trig.GetComponent<MoveWaveAlongScreenBehavior>();
			// Only shows the teleport beacon once the wave is running and the minion has not been
			// grabbed.
			if(wave.hasStartedWave) { //if the wave hasn't started, do nothing. if the wave has started...
				if(!hasBeenSqueezed && !hasStartedSqueeze) { //if the minion hasn't been hit yet
                    //this is where we show the beacon animation

                    Transform baseTransform = myTransform.FindChild("teleport base");
                    baseTransform.GetComponent<MeshRenderer>().enabled = true;
                    baseTransform.GetComponent<tk2dSpriteAnimator>().Play("teleport_base");

                    Transform beamTransform = myTransform.FindChild("teleport beam");
                    beamTransform.GetComponent<MeshRenderer>().enabled = true;
                    beamTransform.GetComponent<tk2dSpriteAnimator>().Play("teleport_beam_appear");
				}
			}
		}
	}
	
	void OnTriggerExit(Collider trig) {
		//reset ability to collide
		if(trig.name.Contains("poro hit box")) {
			hasCollided = false;
		}
	}

	private void OnAttackAnimationComplete(tk2dSpriteAnimator a, tk2dSpriteAnimationClip clip) {
		animator.AnimationCompleted -= OnAttackAnimationComplete;

		if(clip.name == "attack") {
			animator.PlayFrom("idle", 0);
		}
	}
	
	//Prepare self to be thrown
	public override void PrepSqueeze(Transform grab) {
		if(!hasStartedSqueeze) {
			hasStartedSqueeze = true;

			animator.PlayFrom("grabbed", 0);

			run.enabled = false;
			shadow.followParent = false;
			shadow.followBlitz = true;
			myTransform.parent = grab;
			// The thresh champion holds the minion slightly lower, 0.05 below the grab point.
			myTransform.localPosition = new Vector3(0, (ChampionManager.instance.player.name.Contains("thresh") ? -0.05f : 0), 0.075f);
			adjustZ.enabled = false;
		}
	}
	
	public override void SqueezeSelf() {
		if(!hasBeenSqueezed) {
			hasBeenSqueezed = true;
			
			//play squeezed through attack effect
			animator.PlayFrom("squeezed", 0);
		}
	}
	
	//stuff minion into the mech
	public override void PullSelf(bool fromPowerup = false) {
		animator.PlayFrom("pulled", 0);
		hasBeenPulled = true;
	}


	
	//this happens when a grabbed minion is run into the mech
	public void StuffSelf() {
		box.enabled = false;
		myTransform.parent = null;

		shadow.followParent = true;
		shadow.followBlitz = true;

		//move overtop mech
		//dont use MoveTowards because it interferes with mech's temp rigidbody
		GetComponent<MoveToLaneBehavior>().enabled = false;
		GetComponent<AdjustZPositionBasedOnYPosition>().enabled = false;
		if(playerTransform.name.Contains("thresh")) {
			myTransform.position = new Vector3(playerTransform.position.x + 0.185f, playerTransform.position.y + 0.055f, playerTransform.position.z - 0.25f);
		}
		else {
			myTransform.position = new Vector3(playerTransform.position.x + (playerTransform.name.Contains("piltover") ? 0.11f : 0.09f), playerTransform.position.y + 0.14f, playerTransform.position.z - 0.025f);
		}

		//follow mech
		follow.target = playerTransform;
		follow.enabled = true;
	}
	
	//this happens when a grabbed minion is no longer necessary and we want to remove it from the scene
	public void DestroySelf(bool fromPowerup = false) {
		if(!hasBeenPulled) {
			PullSelf(fromPowerup);
		}

		//remove self from lane contents
		//remove any future references to self
		int currentLane = GetComponent<MoveToLaneBehavior>().currentLane;
		SpawnManager currentSpawn = LaneManager.instance.spawns[currentLane];
		currentSpawn.laneContents.Remove(gameObject);
		
		//make sure we have another minion
        if(!fromPowerup && currentSpawn.laneContents.Count <= 0) {
            currentSpawn.SpawnNewRow(false, true, false);
        }
		
		//make sure we can pull again
		hasCollided = false;

        //don't have to worry about other stuff because we will reset whenever we spawn
		hasStartedSqueeze = false;
		hasBeenPulled = false;
		
        //remove self
        if(pool != null) {
            pool.Unspawn(gameObject);
        }
        else {
            Destroy(gameObject);
        }
    }

	/// <summary>
	/// DestroySelf unspawns first, but myTransform still reads the beam child's position afterwards
	/// for the effect spawn.
	/// </summary>
	public void PowerupDestruction() {
		//remove ourself as always
		DestroySelf(true);

        //spawn a beam, move it to our position, move it with the camera's target, and play its animation
        GameObject beamObject = PrefabManager.instance.ObjectPool("poroTeleportBeam").Spawn(myTransform.FindChild("teleport beam").position, Quaternion.identity);
        FollowTargetScript follow = beamObject.GetComponent<FollowTargetScript>();
        follow.target = CameraManager.instance.cameraTarget;
        follow.enabled = true;
        beamObject.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
	}
	
	//Lift self up and throw self into minions
	private void TossSelf() {
        myTransform.parent = null;
		GetComponent<RemovePastBoundaryBehavior>().enabled = true;
		GetComponent<RunAlongTrackBehavior>().enabled = true;
		box.enabled = true;

		GetComponent<TossedMinionMovementBehavior>().enabled = true;
		
		//stun collision effect is in the TossedMinionMovementBehavior script
		
		//play uppercut animation
		List<GameObject> squeezed = new List<GameObject>();
		squeezed.Add(gameObject);
		PlayerAnimationController.instance.PlayBossUppercutAnimation(squeezed);
	}
}
