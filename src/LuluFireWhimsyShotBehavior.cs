/*
 * Fires one projectile toward the player when enabled, then keeps the follow behavior on for
 * timeToHavePixFire seconds before handing control back to LuluWhimsyShootingBehavior. The
 * projectile comes from the whimsy pool or the stun pool, depending on the shooting behavior's
 * shouldFireWhimsy flag. No projectile spawns while the charge behavior is still enabled or the
 * boss is being hit, but the animation and timer still run.
 */
using System;
using UnityEngine;

public class LuluFireWhimsyShotBehavior : MonoBehaviour
{
	public float timeToHavePixFire;



	private Transform myTransform;
	private Transform playerTransform;



	private GameObjectPool whimsyShotPool;
    private GameObjectPool stunShotPool;
	private LuluWhimsyShootingBehavior shooting;
	private LuluChargeWhimsyShotBehavior charge;
	private FollowPlayerBehavior follow;
	private float currentTime;

    private void Awake() {
    	myTransform = transform;
        playerTransform = ChampionManager.instance.playerTransform;



    	whimsyShotPool = PrefabManager.instance.ObjectPool("whimsyShot");
    	stunShotPool = PrefabManager.instance.ObjectPool("luluStunProjectile");

    	shooting = GetComponent<LuluWhimsyShootingBehavior>();
    	charge = GetComponent<LuluChargeWhimsyShotBehavior>();
        follow = GetComponent<FollowPlayerBehavior>();
    }

	void OnEnable () {
		if(!charge.enabled && ! LuluBossManager.instance.isBeingHit) {
    		// The player counts as being to the right when Lulu's x is smaller than the player's
    		// x.
    		bool isPlayerToTheRight = myTransform.position.x < playerTransform.position.x;
    		GameObject shot = (shooting.shouldFireWhimsy ? whimsyShotPool : stunShotPool).Spawn(myTransform.position, Quaternion.identity);
    		// The shot is moved half a unit toward the player and 0.125 up. Its rotation is
    		// identity, so its local axes match world axes.
    		shot.transform.Translate(0.5f * (isPlayerToTheRight ? 1 : -1), 0.125f, 0f);
    		MissileMovementBehavior shotMovement = shot.GetComponent<MissileMovementBehavior>();
    		shotMovement.enabled = false;
    		// The sign of the speed is forced from the direction: for example, a speed of 3 or -3
    		// becomes -3 when the player is to the right and 3 otherwise. The movement is switched
    		// off and on around this change so that its OnEnable runs again after the new speed is
    		// set.
    		shotMovement.speed = Math.Abs(shotMovement.speed) * (isPlayerToTheRight ? -1 : 1);
    		shotMovement.enabled = true;
        }
		LuluAnimationController.instance.PlayFireWhimsyAnimation();
		follow.enabled = true;
		currentTime = 0f;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject e) {
		currentTime += Time.deltaTime;
		if(currentTime >= timeToHavePixFire) {
            follow.enabled = false;
			// Setting ableToPerformShot lets LuluWhimsyShootingBehavior.SoftUpdate count this shot
			// and start tracking for the next one.
			shooting.ableToPerformShot = true;
			enabled = false;
		}
    }
}
