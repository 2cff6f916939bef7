/*
 * Keeps Singed at an x distance ahead of the player that shrinks as poros are grabbed. GrabPoro
 * and DecrementPoro move a count between 0 and numPorosToGrabbableRange, and each early soft
 * update moves him toward the matching point, snapping to it when he would pass it. With
 * shouldMoveBackOverTime set, one grab is lost after every timeToDecrementPoro seconds without a
 * new one.
 */
using UnityEngine;

public class SingedMoveTowardsPlayerBehavior : MonoBehaviour {
	public int numPorosToGrabbableRange;

	public float towardsSpeed, awaySpeed;
	
	public bool shouldMoveBackOverTime;
	public float timeToDecrementPoro;

	public bool isMoving;
	
	private Transform myTransform, playerTransform;

	private int numPorosGrabbed;
	/// <summary>
	/// Offset from the player at zero grabs; 0 means none is set, so OnEnable takes Singed's
	/// current offset.
	/// </summary>
	private float initialPosition;

	private float currentTime;

	private bool movingBackDueToDecrement;

	void Awake () {
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		ResetNumPorosGrabbed();
	}

	public void ResetNumPorosGrabbed () {
		numPorosGrabbed = 0;
		movingBackDueToDecrement = false;
	}

	public void GrabPoro () {
		currentTime = 0;
		numPorosGrabbed = Mathf.Min(numPorosGrabbed + 1, numPorosToGrabbableRange);
	}

	public void DecrementPoro () {
		currentTime = 0;
		movingBackDueToDecrement = true;
		numPorosGrabbed = Mathf.Max(numPorosGrabbed - 1, 0);
	}

	public void ResetPosition () {
		SetPosition(0);
	}

	public void SetPosition (float position) {
		initialPosition = position;
	}

	void OnEnable () {
		if (initialPosition == 0) {
			initialPosition = myTransform.position.x - playerTransform.position.x;
		}

		currentTime = 0;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void SoftUpdate (GameObject dispatcher) {

		float maxX = playerTransform.position.x + initialPosition;
		float minX = playerTransform.position.x + 1.25f;
		
		// Interpolates from maxX at zero grabs to 1.25 past the player at full range: with offset
		// 8, range 4 and 2 grabs, relativeX is player x + 8 - 6.75 * 0.5 = player x + 4.625.
		float relativeX = maxX - (maxX - minX) * ((float) numPorosGrabbed / numPorosToGrabbableRange);

		if (myTransform.position.x > relativeX) {
			isMoving = true;
			myTransform.Translate(-towardsSpeed * Time.deltaTime, 0, 0);
			if (myTransform.position.x < relativeX) {
				isMoving = false;
				myTransform.position = new Vector3(relativeX, myTransform.position.y, myTransform.position.z);
			}
		} else if (myTransform.position.x < relativeX) {
			isMoving = true;
			// Backing off after a lost grab moves at a quarter of towardsSpeed; any other move
			// away uses awaySpeed.
			float towardsOrAwaySpeed = (!movingBackDueToDecrement) ? awaySpeed : towardsSpeed / 4;
			myTransform.Translate(towardsOrAwaySpeed * Time.deltaTime, 0, 0);
			if (myTransform.position.x > relativeX) {
				isMoving = false;
				myTransform.position = new Vector3(relativeX, myTransform.position.y, myTransform.position.z);
				movingBackDueToDecrement = false;
			}
		}

		if (shouldMoveBackOverTime) {
			currentTime += Time.deltaTime;
			if (currentTime >= timeToDecrementPoro) {
				// DecrementPoro resets currentTime, so the count drops by one per period.
				DecrementPoro();
			}
		}
	}
}
