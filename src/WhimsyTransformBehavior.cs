/*
 * Runs a timed transformation on the player. OnEnable refuses, by disabling itself, while the
 * player is punching, frozen or on fire; otherwise it clears any stun, resets speed and animations
 * and plays the transform sound. Soft updates start blinking timeToBlink before the end, and at
 * timeToLast spawn an effect that follows the player and disable the component. OnDisable slows
 * Blitz, puts back the stunned or running animation and stops blinking.
 */
using UnityEngine;

public class WhimsyTransformBehavior : MonoBehaviour {

	public float timeToLast;
	public float timeToBlink;

	private Transform myTransform;
	private GameObjectPool transformationEffectPool;

	private float currentTime;

	private StunnedBehavior stunned;
	private PlayerMovementBehavior playerMovement;


	void Awake () {
		myTransform = transform;
		stunned = GetComponent<StunnedBehavior>();
		playerMovement = GetComponent<PlayerMovementBehavior>();
	}

	void OnEnable () {
		//The pool must be grabbed here to avoid creating it in Awake, which makes it not get destroyed when exiting ISB.
		if (transformationEffectPool == null) {
			transformationEffectPool = PrefabManager.instance.ObjectPool ("whimsyShotTransformationEffect");
		}

		if (!PlayerAnimationController.instance.isPunching && !GetComponent<FrozenBehavior>().enabled && !GetComponent<FireBehavior>().enabled) {
			if (GetComponent<StunnedBehavior>().enabled) {
				GetComponent<StunnedBehavior>().enabled = false;
			}
			currentTime = 0;

			PlayerAnimationController.instance.PlayRunningAnimation (false);
			playerMovement.speedFactor = 1;
			PlayerAnimationController.instance.PlayPixSlowDownSequence (false);
			LuluAnimationController.instance.MovePixToLulu ();

			BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_CUPCAKE_TRANSFORM_SOUND, 1.5f);
		}
		else {
			// A refused enable still runs OnDisable, so SlowBlitz and the animation reset happen
			// even then.
			enabled = false;
			return;
		}

		// Registered only when the transformation is accepted; a refused enable returns above.
		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);

		LuluBossManager.instance.SlowBlitz ();
		if (PlayerAnimationController.instance != null) {
			if (stunned != null) {
				if (stunned.enabled) {
					PlayerAnimationController.instance.PlayStunnedAnimation (false);
				}
				else {
					PlayerAnimationController.instance.PlayRunningAnimation (false);
				}
			}
			PlayerAnimationController.instance.StopBlinkingAnimation ();
		}
	}

	private void SoftUpdate (GameObject dispatcher) {
		currentTime += Time.deltaTime;
		// Example: timeToLast 5 and timeToBlink 1 start blinking at 4 s; the isBlinking check
		// keeps it from restarting on every later frame.
		if (!PlayerAnimationController.instance.isBlinking && currentTime >= timeToLast - timeToBlink) {
			PlayerAnimationController.instance.PlayBlinkingAnimation (timeToBlink, true);
		}
		if (currentTime >= timeToLast) {
			GameObject whim = transformationEffectPool.Spawn (myTransform.position, Quaternion.identity);
			whim.transform.Translate (0, 0.2f, -3.1f);
			FollowTargetScript follow = whim.GetComponent<FollowTargetScript>();
			follow.target = myTransform;
			// Turning the follow component off and on makes its OnEnable run with the new target,
			// even if the pooled effect still had it enabled.
			follow.enabled = false;
			follow.enabled = true;
			whim.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
			enabled = false;
		}
	}
}
