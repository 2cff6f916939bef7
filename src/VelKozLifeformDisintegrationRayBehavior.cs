/*
 * Runs the disintegration ray attack in stages. StartProcess sends the boss to a lane through
 * MoveToLaneBehavior. Arrival triggers StartFiringLaser, which plays the ray animation and sound.
 * SpawnLaser, when called, spawns the pooled ray following the boss and halts the poro movement.
 * SoftUpdate then times the ray, and EndLaser removes it and restarts the movement. EndBehavior
 * asks the boss manager for the next action, disables itself and spawns a new row in the attack
 * lane.
 */
using UnityEngine;

public class VelKozLifeformDisintegrationRayBehavior : MonoBehaviour
{
	public bool hasStarted;
	
	public float timeToFireLaserFor;
	
	public float movementStartLocalTimeScale = 0;
	public float movementEndLocalTimeScale = 0;

	public bool hasPlayedStunSound = false;
	
	private Transform myTransform;
	
	private LocalTimeScale localTimeScale;
	
	private MoveToLaneBehavior moveToLane;
	private VelKozMoveTowardsPlayerBehavior poroMovement;
	
	private GameObject lifeformDisintegrationRay;
	private GameObjectPool lifeformDisintegrationRayPool;
	
	private bool hasStartedFiringLaser;
	private float currentTime;
	
	private int laneToSpawnIn;
	
	void Awake ()
	{
		myTransform = transform;
		// The time scale sits on the topmost parent, so resetting it in EndLaser affects the whole
		// boss hierarchy.
		localTimeScale = myTransform.FindUppermostParent().GetComponent<LocalTimeScale>();
		
		moveToLane = GetComponent<MoveToLaneBehavior>();
		poroMovement = GetComponent<VelKozMoveTowardsPlayerBehavior>();
		
		lifeformDisintegrationRayPool = PrefabManager.instance.ObjectPool("lifeformDisintegrationRay");
	}
	
	void OnEnable()
	{
		// Both flags reset per activation. Only StartProcess sets hasStarted, and only SpawnLaser
		// sets hasStartedFiringLaser.
		hasStarted = false;
		hasStartedFiringLaser = false;

		hasPlayedStunSound = false;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		
		if (moveToLane != null)
		{
			moveToLane.enabled = false;
		}
		
		VelKozAnimationController.instance.PlayRunningAnimation();
	}
	
	public void StartProcess(int lane)
	{
		hasStarted = true;
	
		// The mover is reconfigured while disabled, and it is re-enabled only after the arrival
		// handler is attached.
		moveToLane.enabled = false;
		moveToLane.currentLane = lane;
		
		moveToLane.overrideInitialPlacement = true;
		
		moveToLane.forceMovement = true;
		moveToLane.overrideJump = true;
		moveToLane.overrideAdjustZ = true;
		
		moveToLane.OnArrival -= StartFiringLaser;
		moveToLane.OnArrival += StartFiringLaser;
		
		moveToLane.enabled = true;
		
		laneToSpawnIn = lane;
		
		// The laser starts once the mover reports arrival at the lane. The unsubscribe also covers
		// any earlier OnArrival subscription.
	}
	
	void StartFiringLaser(GameObject e)
	{
		// Detaching here makes each StartProcess fire the laser start once.
		moveToLane.OnArrival -= StartFiringLaser;
		
		VelKozAnimationController.instance.PlayLifeformDisintegrationRayAnimation();
		BPRSoundManager.instance.PlaySound(Constants.instance.VELKOZ_DISINTEGRATION_RAY_SOUND, 0.33f);
	}
	
	public void SpawnLaser()
	{	
		// A call that arrives after the behavior was disabled spawns nothing.
		if (enabled)
		{
			lifeformDisintegrationRay = lifeformDisintegrationRayPool.Spawn(myTransform.position);
			// Fixed offset from the boss's position at spawn. FollowTargetScript then keeps the
			// ray with myTransform.
			lifeformDisintegrationRay.transform.Translate(-1.04374f, 0.14688256f, -0.015f);
			
			FollowTargetScript follow = lifeformDisintegrationRay.GetComponent<FollowTargetScript>();
			follow.enabled = false;
			follow.target = myTransform;
			follow.enabled = true;
			
			hasStartedFiringLaser = true;
			currentTime = 0;
			
			// The boss holds its x position while the ray is out. EndLaser turns movement back on.
			poroMovement.shouldMove = false;
		}
	}
	
	void SoftUpdate(GameObject dispatcher)
	{
		if (hasStartedFiringLaser)
		{
			currentTime += Time.deltaTime;
			if (currentTime >= timeToFireLaserFor)
			{
				// hasStartedFiringLaser is cleared here, so EndLaser runs only once.
				hasStartedFiringLaser = false;
				EndLaser();
			}
		}
	}
	
	void EndLaser()
	{
		poroMovement.shouldMove = true;
		
		// A factor of 0 puts the boss's hierarchy back at the game's speed.
		localTimeScale.factor = 0;
		
		// Uses the ray stored by SpawnLaser. EndLaser runs only after SpawnLaser has set
		// hasStartedFiringLaser.
		lifeformDisintegrationRay.GetComponent<LifeformDisintegrationRayCollisionBehavior>().DestroyHitEffect();
		lifeformDisintegrationRayPool.Unspawn(lifeformDisintegrationRay);

		VelKozAnimationController.instance.PlayLifeformDisintegrationRayEndAnimation();
	}
	
	public void EndBehavior()
	{
		VelKozBossManager.instance.SetNewAction();
		enabled = false;
		
		// laneToSpawnIn comes from the last StartProcess call and indexes LaneManager.spawns.
		LaneManager.instance.spawns[laneToSpawnIn].SpawnNewRow(false);
	}
}
