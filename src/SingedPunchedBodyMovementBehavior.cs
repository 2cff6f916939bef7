/*
 * Moves Singed's body after a punch: x advances at a speed that later slows to zero, y follows
 * verticalMovementCurve above the height it had when enabled, and four landing sounds play at set
 * points of the curve. It advances only while SingedAnimationController is not paused.
 */
using UnityEngine;

public class SingedPunchedBodyMovementBehavior : MonoBehaviour {
	public float speed;

	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;

	public float timeToReachZeroSpeed;

	private Transform myTransform;

	private float currentTime;
	private float originalYRelativeToCamera;

	/// <summary>
	/// Each flag limits its sound to one play per enable.
	/// </summary>
	private bool firstBounce, secondBounce, thirdBounce, fourthBounce;

	private float realTime;
	private float actualSpeed;
	
	void Awake () {
		myTransform = transform;
	}

	void OnEnable () {
		firstBounce = false;
		secondBounce = false;
		thirdBounce = false;
		fourthBounce = false;
		currentTime = 0;
		originalYRelativeToCamera = myTransform.position.y;
		realTime = 0;
		actualSpeed = speed;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void SoftUpdate (GameObject dispatcher) {
		if (SingedAnimationController.instance.isPaused == false) {
			currentTime += Time.deltaTime;
			realTime += Time.deltaTime;
			if (realTime >= verticalMovementDuration) {
				// Mathf.Lerp clamps its fraction, which stays negative until realTime reaches
				// verticalMovementDuration + timeToReachZeroSpeed: with 1 and 0.5 the speed holds
				// until 1.5 s, then falls to 0 at 2 s.
				actualSpeed = Mathf.Lerp(speed, 0, (realTime - verticalMovementDuration - timeToReachZeroSpeed) / timeToReachZeroSpeed);
			}

			float newX = myTransform.position.x + actualSpeed * Time.deltaTime;

			// Fraction of verticalMovementDuration elapsed; it goes past 1, so the cues at 1.25
			// and 1.4 come after that duration.
			float curvePoint = currentTime / verticalMovementDuration;

			if (curvePoint >= 0.7f && firstBounce == false) {
				firstBounce = true;
				// A boss with health left plays the getting-up sound at the first cue instead of a
				// landing.
				if (BossManager.instance.currentManager.currentHealth > 0) {
					BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_GETTING_UP_SOUND, 1);
				} else {
					BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
				}
			}

			if (curvePoint >= 1f && secondBounce == false) {
				secondBounce = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
			}

			if (curvePoint >= 1.25f && thirdBounce == false) {
				thirdBounce = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
			}

			if (curvePoint >= 1.4f && fourthBounce == false) {
				fourthBounce = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
			}

			float originalY = originalYRelativeToCamera;
			float curveValue = verticalMovementCurve.Evaluate(curvePoint);
			// The height is measured from the y stored in OnEnable each frame, not added to the
			// previous frame's y.
			float newY = originalY + curveValue;
			
			myTransform.position = new Vector3(newX, newY, myTransform.position.z);
		}
	}
}
