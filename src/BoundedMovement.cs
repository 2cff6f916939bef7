/*
 * Applies a vertical move that other code has requested, once per late soft update, and keeps the
 * result between a bottom and a top bound. SoftUpdate consumes amountToMove and zeroes it, so each
 * request is applied only once. During the tutorial, it also flags when the player reaches the
 * bottom bound and when the player returns to the lane-2 height. Bounds left at zero take their
 * defaults on enable.
 */
using UnityEngine;

public class BoundedMovement : MonoBehaviour
{

	public float DEFAULT_TOP_BOUND;
	public float DEFAULT_BOTTOM_BOUND;
	
	public float TOP_BOUND;
	public float BOTTOM_BOUND;
	public float amountToMove;
	
	private Transform myTransform;
	private PlayerMovementBehavior movement;
	private float lastY;
	private float tutorialEndPosition;
	
	void Awake ()
	{
		myTransform = transform;
		movement = GetComponent<PlayerMovementBehavior>();
	}
	
	void OnEnable ()
	{
		// A bound of exactly 0 counts as unset and is replaced by its default.
		if (TOP_BOUND == 0) {
			TOP_BOUND = DEFAULT_TOP_BOUND;
		}
		if (BOTTOM_BOUND == 0) {
			BOTTOM_BOUND = DEFAULT_BOTTOM_BOUND;
		}
		if (tutorialEndPosition == 0f) {
			// The tutorial's return height is lane index 2, read only while it is still 0.
			tutorialEndPosition = LaneManager.instance.lanes[2].transform.position.y;
		}
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}
	
	void OnDisable ()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate (GameObject dispatcher)
	{
		if (amountToMove != 0f) {
			float newY = myTransform.position.y + amountToMove;
			float finalY = newY;
			// An overshoot reduces to max(TOP_BOUND, oldY - speed*dt), because newY - amountToMove
			// is the old y. For example, y 1.9, move 0.3, TOP 2, speed*dt 0.1 gives max(2, 1.8) =
			// 2. Only an object already more than one step above the bound eases down by speed*dt.
			if (newY > TOP_BOUND) {
				finalY = Mathf.Max(TOP_BOUND, newY - UpgradeManager.instance.movementSpeed * Time.deltaTime - amountToMove);
				movement.ResetCurrentSpeed();
			} else if (newY < BOTTOM_BOUND) {
				// Mirror of the top case: the result is min(BOTTOM_BOUND, oldY + speed*dt).
				finalY = Mathf.Min(BOTTOM_BOUND, newY + UpgradeManager.instance.movementSpeed * Time.deltaTime - amountToMove);
				movement.ResetCurrentSpeed();
			}
			
			myTransform.position = new Vector3(myTransform.position.x, finalY, myTransform.position.z);
			amountToMove = 0;
			
			if (TutorialSequenceBehavior.instance.enabled) {
				if (!TutorialSequenceBehavior.instance.hasShownLeft) {
					// The exact equality holds when the clamp above has landed the player on the
					// bottom bound.
					if (finalY == BOTTOM_BOUND) {
						TutorialSequenceBehavior.instance.hasMoved = true;
					}
				} else if (!TutorialSequenceBehavior.instance.hasShownLeft2) {
					// The return step passes within ±0.025 of the lane-2 height.
					float threshold = 0.025f;
					if (finalY <= tutorialEndPosition + threshold && finalY >= tutorialEndPosition - threshold) {
						TutorialSequenceBehavior.instance.hasMovedBack = true;
					}
				}
			}
		}
	}
}
