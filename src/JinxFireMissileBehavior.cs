/*
 * Fires at most one missile each time it is enabled, then turns itself straight back off. A
 * missile is spawned only when the charge component is no longer enabled. Disabling sets
 * ableToPerformShot on the sibling shooting component, which lets the next shot begin.
 */
using UnityEngine;

public class JinxFireMissileBehavior : MonoBehaviour {
	private Transform myTransform;
	private Transform playerTransform;
	private GameObjectPool missilePool;
	private JinxChargeGunBehavior charge;
	private float currentTime;
	private JinxShootingBehavior shooting;

	void Awake() {
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		missilePool = PrefabManager.instance.ObjectPool("missile");
		charge = GetComponent<JinxChargeGunBehavior>();
		shooting = GetComponent<JinxShootingBehavior>();
	}

	void OnEnable() {
		if (!charge.enabled) {
			GameObject missile = missilePool.Spawn(myTransform.position);
			missile.transform.eulerAngles = Vector3.zero;
			// The missile is placed 0.2 units to the side the player is on and 0.24 units up. For
			// example, when this object is right of the player, the x offset is -0.2.
			missile.transform.Translate((0.2f) * ((myTransform.position.x >= playerTransform.position.x) ? -1 : 1), 0.24f, 0f);

			MissileMovementBehavior missileBehavior = missile.GetComponent<MissileMovementBehavior>();
			missileBehavior.enabled = false;
			// Speed keeps its magnitude. Its sign is negative when this object is left of the
			// player and positive otherwise.
			missileBehavior.speed = Mathf.Abs(missile.GetComponent<MissileMovementBehavior>().speed) * ((myTransform.position.x < playerTransform.position.x) ? -1 : 1);
			missileBehavior.enabled = true;
		}
		
		JinxAnimationController.instance.PlayShootingAnimation();
		BPRSoundManager.instance.PlaySound(Constants.instance.JINX_STUN_GUN_FIRE_SOUND);
		BPRSoundManager.instance.PlaySound(Constants.instance.JINX_ZAP_SOUND);
		
		// Disabling here runs OnDisable at once, so the shooting component is released during the
		// same enable.
		enabled = false;
	}

	void OnDisable() {
		shooting.ableToPerformShot = true;
	}
}
