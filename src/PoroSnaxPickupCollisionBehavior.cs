/*
 * Handles a poro snax pickup that the player's poro can bump or grab. While it is loose, a touch
 * from the poro hit box stops it running away, enables the bump behaviour and queues a
 * PowerupBumpedEvent. Once PrepSqueeze has parented it to the grab transform, the next touch only
 * marks it activated, and later contact calls DestroySelf. DestroySelf frees its lane slot and
 * sends a tiny snax from the player to each poro clone in the lanes, enabling that poro's
 * PoroSnaxBehavior on arrival. It then returns itself to its pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoroSnaxPickupCollisionBehavior : GrabbableCollisionBehavior
{
	public bool hasStartedSqueeze;
	public bool hasBeenPulled;
	
	private Transform myTransform;
	private Transform playerTransform;
	
	private GameObjectPool pool;
	
	/// <summary>
	/// OnTriggerStay runs every physics step, so this flag limits each touch to one bump or
	/// activation. Any trigger exit or PrepSqueeze clears it.
	/// </summary>
	private bool hasCollided;
	
	private bool hasActivated;
	private bool hasFinishedActivation;
	
	private RunAwayFromPlayerBehavior run;
	private float currentTime;
	
	private ShadowBehavior shadow;
	
	private tk2dSpriteAnimator animator;
	
	private GameObjectPool tinySnaxPool;
	
	void Awake()
	{
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		
		string name = gameObject.name.Replace("(Clone)", string.Empty);
		pool = PrefabManager.instance.ObjectPool(name);
		
		run = GetComponent<RunAwayFromPlayerBehavior>();
		
		shadow = GetComponent<ShadowBehavior>();
		
		animator = myTransform.Find("sprite").GetComponent<tk2dSpriteAnimator>();
		
		tinySnaxPool = PrefabManager.instance.ObjectPool("tinyPoroSnax");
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
				// Destroys once the snax's x is at most the hit box x plus its full size.x. With
				// the box at x 1.0 and size.x 0.5, that is x <= 1.5.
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
			
			// Being parented is what makes the next poro hit box touch count as activation instead
			// of a bump.
			myTransform.parent = grab;
			myTransform.localPosition = new Vector3(0f, 0f, 0.01f);
			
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
		if (activate == true)
		{
			// Only spawns entries 1 through 5 are scanned, and each object whose name contains
			// poro(Clone) gets its own tiny snax.
			for (int i = 1; i <= 5; ++i)
			{
				List<GameObject> laneContents = LaneManager.instance.spawns[i].laneContents;
				for (int j = 0; j < laneContents.Count; ++j)
				{
					if (laneContents[j].name.Contains("poro(Clone)") == true)
					{
						Transform snax = tinySnaxPool.Spawn(playerTransform.position).transform;
						snax.Translate (0f, 0.15f, 0f);
						snax.GetComponent<tk2dSprite>().SetSprite(
							"snax-small-" + (UnityEngine.Random.Range(0, 100) > 50 ? "2" : "1"));
						MoveToPositionRelativeToTargetBehavior move = snax.GetComponent<MoveToPositionRelativeToTargetBehavior>();
						// Toggling the mover off and on makes its OnEnable run again with the new
						// target already set.
						move.enabled = false;
						move.target = laneContents[j].transform;
						move.OnArrival += OnSnaxArrival;
						move.enabled = true;
					}
				}
			}
		}
		
		BPRSoundManager.instance.PlaySound(Constants.instance.PORO_SNAX_SOUND, 0.75f);
		
		EventManager.instance.QueueEvent(new PowerupLostEvent(gameObject));
		
		if (pool != null) pool.Unspawn(gameObject);
		else Destroy(gameObject);
		
		// Reset door stuffs
		PlayerAnimationController.instance.doorState = 3;
		
		hasStartedSqueeze = false;
		hasBeenPulled = false;
	}
	
	private void OnSnaxArrival(GameObject e)
	{
		MoveToPositionRelativeToTargetBehavior move = e.GetComponent<MoveToPositionRelativeToTargetBehavior>();
		// Unsubscribes first, so a pooled mover that is handed out again does not call this
		// handler a second time.
		move.OnArrival -= OnSnaxArrival;
		PoroSnaxBehavior snaxBehave = move.target.GetComponent<PoroSnaxBehavior>();
		snaxBehave.enabled = true;
		tinySnaxPool.Unspawn(e);
	}
	
	private void ActivatePowerup()
	{
		hasActivated = true;
	}
}
