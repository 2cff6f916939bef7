/*
 * Fires one disintegrate shot when enabled while charging is off, then disables itself at once.
 * OnDisable puts Annie back in her running animation and sets ableToPerformShot, so the
 * disintegrate loop can start tracking again.
 */
using UnityEngine;

public class AnnieFireDisintegrateBehavior : MonoBehaviour {

	private Transform myTransform;
	private Transform playerTransform;
	private GameObjectPool disintegratePool;
	private AnnieChargeDisintegrateBehavior charge;
	private float currentTime;
	private AnnieDisintegrateBehavior shooting;

	void Awake () {
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		disintegratePool = PrefabManager.instance.ObjectPool ("disintegrateShot");
		charge = GetComponent<AnnieChargeDisintegrateBehavior>();
		shooting = GetComponent<AnnieDisintegrateBehavior>();
	}

	void OnEnable () {
		if (!charge.enabled) {
			GameObject shot = disintegratePool.Spawn (myTransform.position, Quaternion.identity);
			shot.transform.eulerAngles = Vector3.zero;
			// The shot starts 0.2 units to the side of Annie where the player is, and 0.12 up.
			shot.transform.Translate (0.2f * ((myTransform.position.x < playerTransform.position.x) ? 1 : -1), 0.12f, 0);
			MissileMovementBehavior shotMovement = shot.GetComponent<MissileMovementBehavior>();
			shotMovement.enabled = false;
			// Keeps the missile's speed magnitude and sets its sign by side: negative when Annie
			// is left of the player, positive otherwise. Movement is switched off while the speed
			// changes and then back on.
			shotMovement.speed = Mathf.Abs(shot.GetComponent<MissileMovementBehavior>().speed) * ((myTransform.position.x < playerTransform.position.x) ? -1 : 1);
			shotMovement.enabled = true;
			BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_TAKE_THAT_SOUND, 0.5f);
		}
		enabled = false;
	}

	void OnDisable () {
		AnnieAnimationController.instance.PlayRunningAnimation (false, false);
		shooting.ableToPerformShot = true;
	}
}
