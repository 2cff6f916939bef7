/*
 * An ice pillar obstacle that breaks when hit. When a ground obstacle hit box touches it, the
 * hitter's parent is stunned and DestroyObstacle plays the break animation, counts the hit and
 * enables the component. The component's SoftUpdate then waits timeToDelayExplosion seconds and
 * spawns a lane-specific explosion. A started powerup wave instead breaks the pillar and, once the
 * animation ends, takes it out of its lane and returns it to its pool.
 */
using UnityEngine;

public class IcePillarCollisionBehavior : MonoBehaviour 
{
	#region INSPECTOR AND PUBLIC VARS
	/// <summary>
	/// The time to delay the explosion after it is hit.
	/// </summary>
	public float timeToDelayExplosion;
	#endregion
	#region PROTECTED AND PRIVATE VARS
	private Transform myTransform;
	private tk2dSpriteAnimator animator;
	private float timeUntilExplosion;
	#endregion
	private void Awake()
	{
		myTransform = transform;
		animator = GetComponent<tk2dSpriteAnimator>();
	}

	void OnTriggerEnter(Collider trig)
	{
		if (trig.name.Contains("ground obstacle hit box"))
		{
			trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;
			DestroyObstacle();
		}
		else if (trig.name.Contains("powerup wave") && trig.GetComponent<MoveWaveAlongScreenBehavior>().hasStartedWave)
		{
			animator.AnimationCompleted += OnPowerupWaveDestruction;
			animator.Play("ice_break");
		}
	}

	private void OnPowerupWaveDestruction(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		animator.AnimationCompleted -= OnPowerupWaveDestruction;

		// Removing the last object from a lane spawns a new row there.
		SpawnManager spawner = LaneManager.instance.spawns[GetComponent<MoveToLaneBehavior>().currentLane];
		spawner.laneContents.Remove(gameObject);
		if (spawner.laneContents.Count <= 0)
		{
			spawner.SpawnNewRow();
		}
		// The pool name is the object's name with "(Clone)" removed.
		PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty)).Unspawn(gameObject);
	}

	/// <summary>
	/// Plays the ice_break animation then waits <c>timeToDelayExplosion</c> seconds before instantiating the
	/// ice pillar explosion for the correct lane.
	/// </summary>
	public void DestroyObstacle()
	{
		// Avoids restarting the break clip if it is already playing, for example after a wave hit.
		if (!animator.CurrentClip.name.Contains("break"))
		{
			animator.Play("ice_break");
		}
		string statisticKey = StatisticsManager.numIcePillarsHitKey;
		StatisticsManager.IncrementStatistic(statisticKey);
		enabled = true;
	}

	private void OnEnable()
	{
		// The countdown starts when DestroyObstacle enables the component.
		timeUntilExplosion = timeToDelayExplosion;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispacther)
	{
		timeUntilExplosion -= Time.deltaTime;
		if (timeUntilExplosion <= 0f)
		{
			int currentLane = GetComponent<MoveToLaneBehavior>().currentLane;
			// Each lane has its own explosion pool; lane 2, for example, uses
			// icePillarLane2Explosion. The explosion is placed at z -12.
			GameObjectPool pool = PrefabManager.instance.ObjectPool("icePillarLane" + currentLane + "Explosion");
			GameObject explosion = pool.Spawn(new Vector3(myTransform.position.x, myTransform.position.y, -12f));
			ParticleSystem particles = explosion.GetComponent<ParticleSystem>();
			particles.Emit(60);
			// Disabling unregisters the handler, so the explosion happens once per enable.
			enabled = false;
		}
	}
}
