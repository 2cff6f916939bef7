/*
 * Moves the boss onto the y of center, then orbits center on an ellipse whose major radius shrinks
 * toward 0.29 over timeToReachBlitz. While the public hasHitBlitz flag is true, the radius grows
 * back at five times that rate until it is at its start value again. Laps are counted against the
 * angle where the orbit began. After timesToCircleBeforeShooting laps it asks LissandraBossManager
 * for a new action and disables itself. The work runs in the soft update handler registered while
 * the behavior is enabled.
 */
using UnityEngine;

public class LissandraMoveAroundPlayerBehavior : MonoBehaviour {
	public float speedToMatchPlayerY;
	public float timeToReachBlitz;
	public int timesToCircleBeforeShooting;
	public float timeToWaitAfterShooting;
	public bool rotateClockwise;
	public float timeToCircleAround;
	public Transform center;
	public bool hasHitBlitz;

	private Transform myTransform;
	private bool hasLinedUpWithPlayer;
	public float startMajorRadius;
	public float startMinorRadius;
	private float majorRadius;
	private float minorRadius;
	private float currentAngle;
	private float radiusSpeed;
	private float angleSpeed;
	private int numTimesAround;
	private float startAngle;
	private bool hasSetTimeAroundThisTime;

	private void Awake() {
		myTransform = transform;
	}

	private void OnEnable() {
		hasLinedUpWithPlayer = false;
		// One full turn takes timeToCircleAround seconds. For example, 4 seconds gives about 1.571
		// radians per second before the ellipse correction.
		angleSpeed = (2f * Mathf.PI) / timeToCircleAround;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher) {
		if (!hasLinedUpWithPlayer) {
            if (speedToMatchPlayerY != 0f) {
                myTransform.position = Vector3.MoveTowards(myTransform.position,
                    new Vector3(myTransform.position.x, center.position.y, myTransform.position.z),
                    speedToMatchPlayerY * Time.deltaTime);
                // The orbit direction follows the side the boss approaches from: clockwise from
                // below center and counterclockwise from above.
                if (!rotateClockwise && myTransform.position.y < center.position.y) {
                    rotateClockwise = true;
                } else if (rotateClockwise && myTransform.position.y > center.position.y) {
                    rotateClockwise = false;
                }
                // Exact float equality works because MoveTowards lands exactly on the target once
                // the target is within one step.
                hasLinedUpWithPlayer = myTransform.position.y == center.position.y;
            } else {
                // A speed of zero skips the vertical approach, and the direction is taken from the
                // current side.
                rotateClockwise = myTransform.position.y < center.position.y;
                hasLinedUpWithPlayer = true;
            }

			// Once you've started circling the player, set the radius details
			if (hasLinedUpWithPlayer) {
				majorRadius = startMajorRadius;
				// The rate shrinks the radius from its start value to 0.29 in timeToReachBlitz
				// seconds. For example, a start of 1.29 over 2 seconds gives 0.5 per second.
				radiusSpeed = (majorRadius - 0.29f) / timeToReachBlitz;
				hasHitBlitz = false;
				// Atan2 gives the boss's current angle around center, in the range -π to π. The
				// orbit starts there, so the boss does not jump.
				currentAngle = Mathf.Atan2(myTransform.position.y - center.position.y, myTransform.position.x - center.position.x);
				startAngle = currentAngle;
				numTimesAround = 0;
				hasSetTimeAroundThisTime = false;
			}
		} else {
			if (numTimesAround < timesToCircleBeforeShooting) {
				if (hasHitBlitz) {
					// Once you hit a blitz, warp ahead and give the player space
					majorRadius += 5f * radiusSpeed * Time.deltaTime;
					if (majorRadius > startMajorRadius) {
						majorRadius = startMajorRadius;
						hasHitBlitz = false;
					}
				} else {
					majorRadius = Mathf.MoveTowards(majorRadius, 0.29f, radiusSpeed * Time.deltaTime);
				}

				// The minor radius never exceeds the major radius, so the ellipse turns into a
				// circle once the major radius shrinks below startMinorRadius.
				minorRadius = Mathf.Min(startMinorRadius, majorRadius);

				// Calculate X and Y on the ellipse for the current angle
				float currentRadians = currentAngle;
				float signX = Mathf.Pow(majorRadius, 2f);
				float signY = Mathf.Pow(minorRadius, 2f);
				float tan = Mathf.Tan(currentRadians);
				// These are the polar form of the ellipse: x = ab / sqrt(b² + a²·tan²θ), and y =
				// x·tanθ. Because tan repeats every π, this gives the point on the right-hand half
				// only.
				float xSquared = majorRadius * minorRadius /
				                 Mathf.Sqrt(signY + (signX * Mathf.Pow(tan, 2f)));
				float ySquared = majorRadius * minorRadius *
				                 Mathf.Tan(currentRadians) /
				                 Mathf.Sqrt(signY + (signX * Mathf.Pow(tan, 2f)));

				// For angles on the left-hand half, both coordinates are negated to reach the
				// opposite side of the ellipse.
				if (Mathf.Abs(currentRadians) >= Mathf.PI / 2.0f && Mathf.Abs(currentRadians) <= 3f * Mathf.PI / 2.0f) {
					xSquared *= -1;
					ySquared *= -1;
				}

				myTransform.position = center.position + new Vector3(xSquared, ySquared);

				// This is the point's distance from center. Dividing the major radius by it speeds
				// up the angle where the ellipse is narrow. For example, a major radius of 1 at
				// distance 0.5 doubles the angular rate.
				float modifiedMinorRadius =
					Mathf.Sqrt(Mathf.Pow(xSquared, 2f) + Mathf.Pow(ySquared, 2f));

				// Change the angle you're looking at to get around the circle
				if (!rotateClockwise) {
					currentAngle += angleSpeed * (majorRadius / modifiedMinorRadius) * Time.deltaTime;
					// The counterclockwise angle wraps from 2π to 0, and the clockwise angle wraps
					// from below -π to π. Each wrap re-arms the lap flag.
					if (currentAngle > 2f * Mathf.PI) {
						currentAngle = 0f;
						hasSetTimeAroundThisTime = false;
					}
				} else {
					currentAngle -= angleSpeed * (majorRadius / modifiedMinorRadius) * Time.deltaTime;
					if (currentAngle < -(Mathf.PI)) {
						currentAngle = Mathf.PI;
						hasSetTimeAroundThisTime = false;
					}
				}

				// Check if you've gone around the circle
				if (!hasSetTimeAroundThisTime && currentAngle >= startAngle) {
					numTimesAround++;
					hasSetTimeAroundThisTime = true;
				}
			} else {
				// When the laps are done, the boss manager picks the next action before this
				// behavior switches off.
				LissandraBossManager.instance.SetNewAction();
				enabled = false;
			}
		}
	}
}
