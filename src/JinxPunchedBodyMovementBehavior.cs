/*
 * Plays out the arc after a punch. On each unpaused frame the object moves right at a speed that
 * later eases to zero, while its height follows verticalMovementCurve above the height it had when
 * enabled. Sounds play once each as elapsed time passes 70%, 100%, 125% and 140% of
 * verticalMovementDuration. The first of these plays a getting-up sound if the current boss still
 * has health, and a landing sound otherwise.
 */
using UnityEngine;

public class JinxPunchedBodyMovementBehavior : MonoBehaviour {

	public float speed;
	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;
	public float timeToReachZeroSpeed;

	private Transform myTransform;
	private float currentTime;
	private float originalYRelativeToCamera;

	private bool firstBounce;
	private bool secondBounce;
	private bool thirdBounce;
	private bool fourthBounce;
	private float realTime;

	private float actualSpeed;

	void Awake() {
		myTransform = transform;
	}

	void OnEnable() {
		firstBounce = false;
		secondBounce = false;
		thirdBounce = false;
		fourthBounce = false;
		
		currentTime = 0f;
		originalYRelativeToCamera = myTransform.position.y;
		
		realTime = 0f;
		
		actualSpeed = speed;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		if (!JinxAnimationController.instance.isPaused) {
			currentTime += Time.deltaTime;
			realTime += Time.deltaTime;
			
			if (realTime >= verticalMovementDuration) {
				// The lerp parameter is negative until realTime reaches verticalMovementDuration +
				// timeToReachZeroSpeed, and Mathf.Lerp clamps it. So full speed holds that long,
				// then falls to zero over the next timeToReachZeroSpeed. Example: with a duration
				// of 1 and a ramp of 0.5, speed is full until 1.5 s and zero from 2.0 s.
				actualSpeed = Mathf.Lerp(speed, 0f, (realTime - verticalMovementDuration - timeToReachZeroSpeed) / timeToReachZeroSpeed);
			}
			
			float farAlongInTime = myTransform.position.x + (actualSpeed * Time.deltaTime);
			float percentTimeFinished = currentTime / verticalMovementDuration;
			
			if (percentTimeFinished >= .7f && firstBounce == false) {
				firstBounce = true;
				if (BossManager.instance.currentManager.currentHealth > 0)
					BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_GETTING_UP_SOUND);
				else
					BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
			}
			
			if (percentTimeFinished >= 1f && secondBounce == false) {
				secondBounce = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
			}

			if (percentTimeFinished >= 1.25f && thirdBounce == false) {
				thirdBounce = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
			}

			if (percentTimeFinished >= 1.4f && fourthBounce == false) {
				fourthBounce = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
			}
			
			// Y is rebuilt from the stored base every frame instead of being accumulated, so the
			// curve value is the absolute height above that base.
			float currentYLocationRelativeToCamera = originalYRelativeToCamera;
			float additionalY = verticalMovementCurve.Evaluate(percentTimeFinished);
			float farAlongInY = currentYLocationRelativeToCamera + additionalY;
			
			myTransform.position = new Vector3(farAlongInTime, farAlongInY, myTransform.position.z);
		}
	}
}
