/*
 * Drives a poro skeleton obstacle that breaks in one of two ways. When a ground obstacle hit box
 * touches it, the hit box's parent is stunned and DestroyObstacle plays the break animation,
 * counts a hit and enables the component. OnEnable then starts a countdown in the soft-pause
 * SoftUpdate, which spawns a lane-specific explosion and disables the component again. When a
 * started powerup wave touches it, it plays the break animation and, once that finishes, leaves
 * its lane and returns to its pool without exploding.
 */
using UnityEngine;

public class PoroSkeletonCollisionBehavior : MonoBehaviour
{
	public float timeToDelayExplosion;
	private Transform myTransform;
	
	private tk2dSpriteAnimator animator;
	
	private float timeUntilExplosion;
	
	void Awake()
	{
		myTransform = transform;
		
		// Anims
		animator = GetComponent<tk2dSpriteAnimator>();
	}
	
	void OnTriggerEnter(Collider trig)
	{
		if (trig.name.Contains("ground obstacle hit box"))
		{
			trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;
			DestroyObstacle();
		}
		else if (trig.name.Contains("powerup wave"))
		{
			// A wave that exists but has not started yet is ignored.
			if (trig.GetComponent<MoveWaveAlongScreenBehavior>().hasStartedWave == true)
			{
				animator.AnimationCompleted += OnPowerupWaveDestruction;
				
				// Break animation
				animator.Play("skeleton_break");
			}
		}
	}
	
	private void OnPowerupWaveDestruction(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		animator.AnimationCompleted -= OnPowerupWaveDestruction;
		
		// Destroy from lane
		SpawnManager lane = LaneManager.instance.spawns[GetComponent<MoveToLaneBehavior>().currentLane];
		lane.laneContents.Remove(gameObject);
		
		// If there are no more obstacles in the lane, spawn a new row
		if (lane.laneContents.Count <= 0) lane.SpawnNewRow();
		
		// Return this game object to the pool
		string name = gameObject.name.Replace("(Clone)", string.Empty);
		PrefabManager.instance.ObjectPool(name).Unspawn(gameObject);
	}
	
	public void DestroyObstacle()
	{
		// Skips replaying the clip if a break clip is already current, so a repeat hit does not
		// rewind it.
		if (animator.CurrentClip.name.Contains("break") == false)
		{
			// Break animation
			animator.Play("skeleton_break");
		}
		
		// Add to statistics - Poro Skeletons Hit
		string statKey = StatisticsManager.numPoroSkeletonsHitKey;
		StatisticsManager.IncrementStatistic(statKey);
		
		enabled = true;
	}
	
	void OnEnable()
	{
		// The countdown restarts on every enable. For example, timeToDelayExplosion 0.5 at a 0.02
		// s frame time explodes on the 25th soft update.
		timeUntilExplosion = timeToDelayExplosion;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void SoftUpdate(GameObject dispacther)
	{
		timeUntilExplosion -= Time.deltaTime;
		if (timeUntilExplosion <= 0f)
		{
			// Spawn explosion
			int lane = GetComponent<MoveToLaneBehavior>().currentLane;
			// The pool name embeds the lane, so lane 2 uses poroSkeletonLane2Explosion.
			GameObjectPool pool = PrefabManager.instance.ObjectPool("poroSkeletonLane" + lane + "Explosion");
			GameObject explosion = pool.Spawn(new Vector3(myTransform.position.x, myTransform.position.y, -12f));
			
			ParticleSystem blood = explosion.transform.FindChild("blood").GetComponent<ParticleSystem>();
			blood.Emit(30);
			
			ParticleSystem bones = explosion.transform.FindChild("bones").GetComponent<ParticleSystem>();
			bones.Emit(30);
			
			// Disabling runs OnDisable, which unregisters SoftUpdate so the explosion fires once
			// per enable.
			enabled = false;
		}
	}
}
