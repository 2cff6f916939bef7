/*
 * Handles a powerup pickup with the same bump, grab and contact flow as the poro snax pickup. A
 * touch from the poro hit box while loose bumps it, a touch after PrepSqueeze has parented it
 * marks it activated, and later contact calls DestroySelf. Destroying it frees its lane slot,
 * spawning a new row when the lane empties. With activate set, it also enables the powerup wave
 * under the player, the same wave the poro skeleton breaks against once that wave has started.
 */
using UnityEngine;

public class PowerupCollisionBehavior : GrabbableCollisionBehavior
{
	public float timeToSlowDown;
	public bool hasStartedSqueeze;
	public bool hasBeenPulled;
	
	private Transform myTransform;
	
	private GameObjectPool pool;
	
	private bool hasCollided;
	
	private bool hasActivated;
	private bool hasFinishedActivation;
	
	private RunAwayFromPlayerBehavior run;
	private float currentTime;
	
	private MoveWaveAlongScreenBehavior wave;
	
	private ShadowBehavior shadow;
	
	private tk2dSpriteAnimator animator;
	
	void Awake()
	{
		myTransform = transform;
		
		string name = gameObject.name.Replace("(Clone)", string.Empty);
		pool = PrefabManager.instance.ObjectPool(name);
		
		run = GetComponent<RunAwayFromPlayerBehavior>();
		
		// Awake needs the player transform to already have a child named powerup wave that carries
		// a MoveWaveAlongScreenBehavior.
		wave = ChampionManager.instance.playerTransform.Find("powerup wave").GetComponent<MoveWaveAlongScreenBehavior>();
		
		shadow = GetComponent<ShadowBehavior>();
		
		animator = myTransform.Find("sprite").GetComponent<tk2dSpriteAnimator>();
	}
	
	void OnEnable()
	{
		hasStartedSqueeze = false;
		hasBeenPulled = false;
		
		hasCollided = false;
		hasActivated = false;
	}
	
	void OnTriggerStay(Collider trig)
	{
		if (trig.name.Contains("poro hit box"))
		{
			if (hasActivated == false)
			{
				// OnTriggerStay repeats every physics step, so this flag limits each touch to one
				// bump or activation until a trigger exit or PrepSqueeze clears it.
				if (hasCollided == false)
				{
					hasCollided = true;
					
					if (myTransform.parent != null) ActivatePowerup();
					else
					{
						run.enabled = false;
						GetComponent<PowerupBumpBehavior>().enabled = true;
						
						EventManager.instance.QueueEvent(new PowerupBumpedEvent(gameObject));
					}
				}
			}
			else
			{
				// Contact counts once the powerup's x is no more than the hit box x plus its full
				// size.x.
				if (myTransform.position.x <= trig.transform.position.x + trig.GetComponent<BoxCollider>().size.x)
					DestroySelf();
			}
		}
	}
	
	void OnTriggerExit(Collider trig)
	{
		hasCollided = false;
	}
	
	public override void PrepSqueeze(Transform grab)
	{
		if (hasStartedSqueeze == false)
		{
			hasStartedSqueeze = true;
			
			run.enabled = false;
			
			shadow.followParent = false;
			shadow.followBlitz = true;
			
			myTransform.parent = grab;
			myTransform.localPosition = new Vector3(0f, 0f, 0.01f);
			
			// While held, the sprite is frozen on its reset frame.
			animator.StopAndResetFrame();
			
			hasCollided = false;
		}
	}
	
	public override void SqueezeSelf()
	{}
	
	public override void PullSelf(bool fromPowerup = false)
	{
		hasBeenPulled = true;
	}
	
	public void DestroySelf(bool activate = true)
	{
		// Destroy from lane
		SpawnManager lane = LaneManager.instance.spawns[GetComponent<MoveToLaneBehavior>().currentLane];
		lane.laneContents.Remove(gameObject);
		
		// If there are no more obstacles in the lane, spawn a new row
		if (lane.laneContents.Count <= 0) lane.SpawnNewRow();
		
		// Move the explosion away from parenting
		myTransform.parent = null;
		
		// Check to see if should activate
		if (activate == true) wave.enabled = true;
		
		// Used to attract all powerups
		EventManager.instance.QueueEvent(new PowerupLostEvent(gameObject));
		
		// Destroy this game object - try to return it ot the pool, if it fails, just destroy the game object
		if (pool != null) pool.Unspawn(gameObject);
		else Destroy(gameObject);
		
		// Reset door stuffs
		PlayerAnimationController.instance.doorState = 3;
		
		hasStartedSqueeze = false;
		hasBeenPulled = false;
		
		// The charge-up sound plays even when activate is false.
		BPRSoundManager.instance.PlaySound(Constants.instance.POWERUP_CHARGE_UP_SOUND);
	}
	
	private void ActivatePowerup()
	{
		hasActivated = true;
	}
}
