/*
 * Carries a punched boss body along x at a constant speed, while its y follows
 * verticalMovementCurve, offset from the y it had on enable, over verticalMovementDuration
 * seconds. Nothing moves while LissandraAnimationController reports it is paused. At 70% of the
 * duration it plays a getting-up sound if the current boss manager still has health, and otherwise
 * a landing sound. At 100% it plays a landing sound. The two flags make each of these sounds play
 * once per enable.
 */
using UnityEngine;

public class LissandraPunchedBodyMovementBehavior : MonoBehaviour {
	public float speed;
	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;

	private Transform myTransform;
	private float currentTime;
	private float originalYRelativeToCamera;
    private bool firstBounce;
    private bool secondBounce;

	private void Awake() {
		myTransform = transform;
	}

	private void OnEnable() {
        firstBounce = false;
        secondBounce = false;
		currentTime = 0f;
		// Despite the name, this stores the world y at enable time, and the curve adds to it.
		originalYRelativeToCamera = myTransform.position.y;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher) {
		if (!LissandraAnimationController.instance.isPaused) {
			currentTime += Time.deltaTime;

            // Continue on the curent trajectory
            float modifiedX = myTransform.position.x + (speed * Time.deltaTime);

            // Move up and down according to the animation curve
            float percentageDone = currentTime / verticalMovementDuration;

		    if (percentageDone >= 0.7f && !firstBounce) {
		        firstBounce = true;
                if (BossManager.instance.currentManager.currentHealth > 0) {
                    BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_GETTING_UP_SOUND, 1f, null);
                } else {
                    BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f, null);
                }
            }
            
            if (percentageDone >= 1f && !secondBounce) {
                secondBounce = true;
                BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f, null);
            }

		    float modifiedYStart = originalYRelativeToCamera;
		    float modifiedYDifferential = verticalMovementCurve.Evaluate(percentageDone);
            
            float modifiedY = modifiedYStart + modifiedYDifferential;
		    myTransform.position = new Vector3(modifiedX, modifiedY, myTransform.position.z);
        }
	}
}
