/*
 * Keeps Annie at an x between her starting offset from the player and 1.25 units ahead of the
 * player, set by numPorosGrabbed out of numPorosToGrabbableRange. GrabPoro and DecrementPoro
 * change that count. Each soft update moves her toward the target, using towardsSpeed or
 * moltenShieldSpeed when closing in and awaySpeed, or a quarter of towardsSpeed after a decrement,
 * when backing off, and snaps her onto the target if she overshoots. With shouldMoveBackOverTime,
 * one poro is dropped after every timeToDecrementPoro seconds without a grab.
 */
using UnityEngine;

public class AnnieMoveTowardsPlayerBehavior : MonoBehaviour {

	public int numPorosToGrabbableRange;
	public float towardsSpeed;
	public float moltenShieldSpeed;
	public float awaySpeed;
	public bool shouldMoveBackOverTime;
	public float timeToDecrementPoro;
	public bool isMovingFromMoltenShield;
	public bool isMoving;

	private Transform myTransform;
	private Transform playerTransform;
	private int numPorosGrabbed;
	private float initialPosition;
	private float currentTime;
	private bool movingBackDueToDecrement;


	void Awake () {
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		ResetNumPorosGrabbed ();
	}

	public void ResetNumPorosGrabbed () {
		numPorosGrabbed = 0;
		movingBackDueToDecrement = false;
	}

	public void GrabPoro () {
		currentTime = 0;
		// The cap is one lower while Tibbers is grown: with a range of 4, the count stops at 3, so
		// she never fully reaches the point ahead of the player.
		numPorosGrabbed = Mathf.Min (numPorosGrabbed + 1, numPorosToGrabbableRange - (TibbersAnimationController.instance.isGrown ? 1 : 0));
	}

	public void DecrementPoro () {
		currentTime = 0;
		movingBackDueToDecrement = true;
		numPorosGrabbed = Mathf.Max (numPorosGrabbed - 1, 0);
	}

	public void ResetPosition () {
		SetPosition (0f);
	}

	public void SetPosition (float position) {
		initialPosition = position;
	}

	void OnEnable () {
		// An offset of 0 counts as unset, so after ResetPosition the next enable takes her current
		// distance from the player as the starting offset.
		if (initialPosition == 0) {
			initialPosition = (myTransform.position.x - playerTransform.position.x);
		}
		currentTime = 0;
		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void SoftUpdate (GameObject dispatcher) {
		float initialX = (playerTransform.position.x + initialPosition);
		float destinationX = (playerTransform.position.x + 1.25f);
		// Example: offset 5, player at 0 and 2 of 4 poros grabbed gives initialX 5, destinationX
		// 1.25 and a target of 5 - 3.75 * 0.5 = 3.125.
		float destinationPosition = initialX - (initialX - destinationX) * ((float)numPorosGrabbed/(float)numPorosToGrabbableRange);
		if (myTransform.position.x > destinationPosition) {
			isMoving = true;
			myTransform.Translate(-((!isMovingFromMoltenShield) ? towardsSpeed : moltenShieldSpeed) * Time.deltaTime, 0, 0);
			if (myTransform.position.x < destinationPosition) {
				isMoving = false;
				myTransform.position = new Vector3 (destinationPosition, myTransform.position.y, myTransform.position.z);
				isMovingFromMoltenShield = false;
			}
		}
		else if (myTransform.position.x < destinationPosition) {
			isMoving = true;
			float effectiveAwaySpeed = (!movingBackDueToDecrement) ? awaySpeed : towardsSpeed / 4f;
			myTransform.Translate(effectiveAwaySpeed * Time.deltaTime, 0, 0);
			if (myTransform.position.x > destinationPosition) {
				isMoving = false;
				myTransform.position = new Vector3 (destinationPosition, myTransform.position.y, myTransform.position.z);
				movingBackDueToDecrement = false;
			}
		}
		if (shouldMoveBackOverTime) {
			currentTime += Time.deltaTime;
			// DecrementPoro sets currentTime back to 0, so a poro is dropped once per
			// timeToDecrementPoro, and each GrabPoro starts the wait over.
			if (currentTime >= timeToDecrementPoro) {
				DecrementPoro ();
			}
		}
	}
}
