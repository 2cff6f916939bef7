/*
 * A plasma shot that slows the player on both axes with its own factors, then has the boss's
 * VelKozFirePlasmaFissionBehavior split it and queues a HitByBossAttackEvent. hasCollided, cleared
 * in OnEnable, limits each shot to one reaction per spawn.
 */
using UnityEngine;

public class PlasmaFissionCollisionBehavior : MonoBehaviour {
	public float timeToSlowFor, verticalSlowFactor, horizontalSlowFactor;

	private Transform myTransform, playerTransform;
	private FullSlowPlayerBehavior slow;
	private VelKozFirePlasmaFissionBehavior fire;
	[HideInInspector]
	public bool hasCollided;
	
	void Awake() {
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		slow = playerTransform.GetComponent<FullSlowPlayerBehavior>();
		// The boss object is read once here, so this instance keeps the boss that was current when
		// it woke.
		fire = BossManager.instance.currentBossObject.GetComponent<VelKozFirePlasmaFissionBehavior>();
	}

	void OnEnable() {
		hasCollided = false;
	}
	
	void OnTriggerEnter(Collider trig) {
		if(trig.name.Contains("projectile hit box")) {
			// hasCollided is set for every projectile contact, even when the slow is skipped
			// below.
			if(!hasCollided) {
				//don't slow if it's part of a bunch
				if(!myTransform.name.Contains("Vertical") || !slow.enabled) {
					//turn off and on slow behavior
					slow.enabled = false;
					slow.timeToSlowFor = timeToSlowFor;
					slow.verticalSlowFactor = verticalSlowFactor;
					slow.horizontalSlowFactor = horizontalSlowFactor;
					slow.enabled = true;
				
					//if small bullet, break apart into smaller pieces
					if(myTransform.name.Contains("Vertical")) {
						// Shots named "Vertical" split through BreakSmallShot with their
						// transform; others through BreakApart with their game object.
						fire.BreakSmallShot(myTransform);
					}
					else {
						fire.BreakApart(gameObject);
					}
				
					//trigger boss skill
					EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
				}
			}
			
			hasCollided = true;
		}
	}
}
