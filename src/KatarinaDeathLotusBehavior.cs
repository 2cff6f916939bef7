/*
 * Runs the death lotus attack as two lane moves. Enabling sends the object to a start lane chosen
 * by the player's last move direction. On arrival it crosses toward the far side over
 * timeToMoveAcrossLanes while daggers spawn every timeBetweenDaggers. After the second arrival it
 * waits timeToWaitAfterAttack, then asks for the next action and disables itself, which restores
 * the lane travel time.
 */
using UnityEngine;

public class KatarinaDeathLotusBehavior : MonoBehaviour {

	public float timeBetweenDaggers;
	public float timeToMoveAcrossLanes;
	public float timeToWaitAfterAttack;

	private Transform myTransform;
	private KatarinaMoveTowardsPlayerBehavior poroMovement;
	private MoveToLaneBehavior moveToLane;

	/// <summary>
	/// The lane travel time is read once in Awake and written back on disable, because the crossing
	/// overwrites it.
	/// </summary>
	private float originalMoveDuration;
	private GameObjectPool deathLotusDaggerPool;
	private Transform playerTransform;
	private PlayerMovementBehavior playerMovement;

	//state
	private float currentTime;
	private float nextDaggerTime;
	private bool hasStartedMoving;
	private bool hasFinishedMoving;

	private int startLane;
	private int endLane;
	private int numHitBoxesMade;
	private int minLane, maxLane;
	
	void Awake() {
		myTransform = transform;
		poroMovement = GetComponent<KatarinaMoveTowardsPlayerBehavior>();
		moveToLane = GetComponent<MoveToLaneBehavior>();
		
		if (moveToLane != null) 
			originalMoveDuration = moveToLane.timeToArriveAtDestinationLane;

		deathLotusDaggerPool = PrefabManager.instance.ObjectPool("deathLotusDagger");
		playerTransform = ChampionManager.instance.playerTransform;
		playerMovement = playerTransform.GetComponent<PlayerMovementBehavior>();
	}
	
	void OnEnable() {
		currentTime = 0f;
		hasStartedMoving = false;
		hasFinishedMoving = false;

		minLane = 1;
		maxLane = 5;
		
		GameObject[] signs = GameObject.FindGameObjectsWithTag("underConstructionSign");
		if (signs.Length > 0) {
			// Any object tagged underConstructionSign raises the lowest usable lane from 1 to 2.
			minLane = 2;
		}

		startLane = !playerMovement.lastDirectionWasUp ? maxLane : minLane;
		// endLane is one lane short of the opposite bound. Example: with lanes 1 to 5 and the last
		// move not up, start is 5 and end is 5 - 3 = 2. With a sign present (minLane 2) and the
		// last move up, start is 2 and end is 2 + 2 = 4.
		endLane = !playerMovement.lastDirectionWasUp ? maxLane - ((maxLane - minLane) - 1) : minLane + ((maxLane - minLane) - 1);
		
		moveToLane.currentLane = startLane;
		moveToLane.forceMovement = true;
		moveToLane.overrideJump = true;
		moveToLane.overrideAdjustZ = true;
		// Each arrival handler unsubscribes itself, so each runs once per attack.
		moveToLane.OnArrival += OnDestLaneArrival;

		poroMovement.enabled = false;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
		
		if (moveToLane != null) {
			moveToLane.timeToArriveAtDestinationLane = originalMoveDuration;
		}
		
		KatarinaAnimationController.instance.PlayRunningAnimation();
		
		BPRSoundManager.instance.StopSound(Constants.instance.KATARINA_DEATH_LOTUS_SOUND);
	}

	void OnDestLaneArrival(GameObject e) {
		moveToLane.OnArrival -= OnDestLaneArrival;
		
		moveToLane.timeToArriveAtDestinationLane = timeToMoveAcrossLanes;
		moveToLane.currentLane = endLane;
		moveToLane.overrideAdjustZ = true;
		moveToLane.OnArrival += OnFinishedAttacking;
		
		currentTime = 0f;
		// The first dagger comes half an interval in. Example: a 0.2 s interval spawns daggers at
		// 0.1, 0.3 and 0.5 s after the crossing starts.
		nextDaggerTime = timeBetweenDaggers / 2;
		hasStartedMoving = true;
		
		KatarinaAnimationController.instance.PlayDeathLotusAnimation();

		BPRSoundManager.instance.PlaySound(Constants.instance.KATARINA_DEATH_LOTUS_SOUND, 0.1f);
	}

	void OnFinishedAttacking(GameObject e) {
		moveToLane.OnArrival -= OnFinishedAttacking;
		
		currentTime = 0f;
		hasFinishedMoving = true;
		
		KatarinaAnimationController.instance.PlayRunningAnimation();
	}

	void SoftUpdate(GameObject dispatcher) {
		currentTime += Time.deltaTime;
		
		if (hasStartedMoving && !hasFinishedMoving) {
			// nextDaggerTime advances by one interval per spawn, so at most one dagger appears per
			// frame and a long frame delays later daggers instead of firing several at once.
			if (currentTime >= nextDaggerTime) {
				SpawnDagger();
			}
		} else if (hasFinishedMoving) {
			if (currentTime >= timeToWaitAfterAttack) {
				KatarinaBossManager.instance.SetNewAction();
				enabled = false;
			}
		}
	}
	
	private void SpawnDagger() {
		GameObject dagger = deathLotusDaggerPool.Spawn(myTransform.position);
		dagger.transform.Translate(-0.26f, 0.14f, 0f);
		// The pooled dagger has its unspawn-after-animation behaviour turned off and its missile
		// movement turned on before the projectile animation plays.
		dagger.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
		dagger.GetComponent<MissileMovementBehavior>().enabled = true;
		dagger.GetComponent<tk2dSpriteAnimator>().Play("death_lotus_projectile_idle");
		
		nextDaggerTime += timeBetweenDaggers;
	}
}
