/*
 * Runs a tree stump obstacle that breaks when hit and then explodes after a delay. A ground
 * obstacle hit stuns the hitter's parent and calls DestroyObstacle. DestroyObstacle plays the
 * break clip, counts the hit and enables this component. OnEnable then starts a SoftUpdate
 * countdown that spawns a lane-specific explosion once and disables the component. A started
 * powerup wave instead plays the break clip, then removes the stump from its lane and returns it
 * to its pool.
 */
using UnityEngine;

public class TreeStumpCollisionBehavior : MonoBehaviour {

	public float timeToDelayExplosion;

	private Transform myTransform;
	private tk2dSpriteAnimator animator;
	private float timeUntilExplosion;

	private void Awake() {
		myTransform = transform;
		animator = GetComponent<tk2dSpriteAnimator>();
	}

	private void OnTriggerEnter(Collider trig) {
		if (trig.name.Contains("ground obstacle hit box")) {
			trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;
			DestroyObstacle();
		} else if (trig.name.Contains("powerup wave") && trig.GetComponent<MoveWaveAlongScreenBehavior>().hasStartedWave) {
			animator.AnimationCompleted += OnPowerupWaveDestruction;
			animator.Play("stump_break");
		}
	}

	private void OnPowerupWaveDestruction(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		// Unsubscribes before cleanup so a later clip completion cannot run this again; an emptied
		// lane makes its spawner start a new row.
		animator.AnimationCompleted -= OnPowerupWaveDestruction;
		SpawnManager spawn = LaneManager.instance.spawns[GetComponent<MoveToLaneBehavior>().currentLane];
		spawn.laneContents.Remove(gameObject);
		if (spawn.laneContents.Count <= 0) {
			spawn.SpawnNewRow(false, false, false);
		}
		PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty)).Unspawn(gameObject);
	}

	public void DestroyObstacle() {
		// Avoids restarting a break clip that is already playing.
		if (!animator.CurrentClip.name.Contains("break")) {
			animator.Play("stump_break");
		}
		string key = StatisticsManager.numTreeStumpsHitKey;
		StatisticsManager.IncrementStatistic(key, false);
		// Enabling a disabled component runs OnEnable, which resets the countdown and registers
		// SoftUpdate; if already enabled, the timer continues.
		enabled = true;
	}

	private void OnEnable() {
		timeUntilExplosion = timeToDelayExplosion;
		// Registered here and removed in OnDisable, so each enable has exactly one active handler.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispacther) {
		// With timeToDelayExplosion 0.5, the explosion fires on the first SoftUpdate after 0.5
		// seconds of frame time in total.
		timeUntilExplosion -= Time.deltaTime;

		if (timeUntilExplosion <= 0) {
			int lane = GetComponent<MoveToLaneBehavior>().currentLane;

			// Pool name comes from the lane, so lane 3 uses "treeStumpLane3Explosion"; z is fixed
			// at -12.
			GameObjectPool pool = PrefabManager.instance.ObjectPool("treeStumpLane" + lane + "Explosion");
			GameObject spawned = pool.Spawn(new Vector3(myTransform.position.x, myTransform.position.y, -12f), Quaternion.identity, default(Vector3), null);
			ParticleSystem spawnedParticleSystem = spawned.GetComponent<ParticleSystem>();
			spawnedParticleSystem.Emit(60);

			// Disabling unregisters SoftUpdate, so one explosion spawns per enable.
			enabled = false;
		}
	}
}
