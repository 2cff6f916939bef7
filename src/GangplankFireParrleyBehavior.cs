/*
 * Plays the fire animation and disables itself at once; disabling sets the parrley behavior's
 * ableToPerformShot, so its next shot can start.
 */
using UnityEngine;

public class GangplankFireParrleyBehavior : MonoBehaviour {
	private float currentTime;

	private GangplankParrleyBehavior shooting;

	void Awake () {
		shooting = GetComponent<GangplankParrleyBehavior>();
	}

	void OnEnable () {
		GangplankAnimationController.instance.PlayFireParrleyAnimation();
		enabled = false;
	}

	void OnDisable () {
		shooting.ableToPerformShot = true;
	}
}
