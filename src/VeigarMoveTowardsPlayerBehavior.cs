/*
 * Slides the boss along x toward a target that moves from its starting offset from the player to a
 * point 1.25 units to the player's right, in proportion to the poros grabbed out of
 * numPorosToGrabbableRange. GrabPoro raises that count and DecrementPoro lowers it, and both
 * restart the decay timer. With shouldMoveBackOverTime set, one poro is dropped every
 * timeToDecrementPoro seconds without a grab. Movement runs in the EarlySoftUpdate handler while
 * the component is enabled.
 */
using UnityEngine;

public class VeigarMoveTowardsPlayerBehavior : MonoBehaviour
{
	public int numPorosToGrabbableRange;
	public float towardsSpeed;
	public float awaySpeed;
	public bool shouldMoveBackOverTime = false;
	public float timeToDecrementPoro;
	
	public bool isMoving;

	private Transform myTransform;
	private Transform playerTransform;
	
	private int numPorosGrabbed;
	private float initialPosition;

	private float currentTime;
	private bool movingBackDueToDecrement;

	// Use this for initialization
	void Awake ()
	{
		myTransform = transform;
		
		playerTransform = ChampionManager.instance.playerTransform;
		
		ResetNumPorosGrabbed();
	}
	
	public void ResetNumPorosGrabbed()
	{
		numPorosGrabbed = 0;
		movingBackDueToDecrement = false;
	}
	
	public void GrabPoro()
	{
		currentTime = 0;
		// Capped at numPorosToGrabbableRange, so the target never goes past the near point.
		numPorosGrabbed = Mathf.Min(numPorosGrabbed + 1, numPorosToGrabbableRange);
	}

	public void DecrementPoro()
	{
		currentTime = 0;
		movingBackDueToDecrement = true;
		// Floored at 0, so extra decrements leave the target at the starting offset.
		numPorosGrabbed = Mathf.Max(numPorosGrabbed - 1, 0);
	}
	
	public void ResetPosition()
	{
		SetPosition(0);
	}
	
	public void SetPosition(float position)
	{
		initialPosition = position;
	}
	
	void OnEnable()
	{
		// An initialPosition of exactly 0 is treated as unset, for example after ResetPosition, so
		// the current offset from the player is captured instead.
		if (initialPosition == 0)
		{
			initialPosition = myTransform.position.x - playerTransform.position.x;
		}

		currentTime = 0;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher)
	{
		float zero = playerTransform.position.x + initialPosition,
			  one = playerTransform.position.x + 1.25f;


		// Linear blend by grab fraction. Example: player x 0, initialPosition 6, range 4, 2
		// grabbed gives zero 6, one 1.25 and finalX = 6 - 4.75 * 0.5 = 3.625.
		// numPorosToGrabbableRange must be above 0 for the fraction to be defined.
		float finalX = zero - (zero - one) * ((float) numPorosGrabbed / (float) numPorosToGrabbableRange);


		if (myTransform.position.x > finalX)
		{
			isMoving = true;
			myTransform.Translate(-towardsSpeed * Time.deltaTime, 0, 0);
			
			// A step that overshoots snaps back to finalX, so the boss stops exactly on the target
			// instead of passing it.
			if (myTransform.position.x < finalX)
			{
				isMoving = false;
				myTransform.position = new Vector3(finalX, myTransform.position.y, myTransform.position.z);
			}
		}
		else if (myTransform.position.x < finalX)
		{
			isMoving = true;
            // Moving back after a decrement uses a slower speed
            var newSpeed = !movingBackDueToDecrement ? awaySpeed : towardsSpeed / 4f;
			myTransform.Translate(newSpeed * Time.deltaTime, 0, 0);

			if (myTransform.position.x > finalX)
			{
				isMoving = false;
				myTransform.position = new Vector3(finalX, myTransform.position.y, myTransform.position.z);

				// The slower retreat speed lasts only until the target is reached after a
				// decrement.
				movingBackDueToDecrement = false;
			}
		}
		
		if (shouldMoveBackOverTime)
		{
			currentTime += Time.deltaTime;
			if (currentTime >= timeToDecrementPoro)
			{
				// DecrementPoro resets currentTime, so at most one poro drops per interval.
				DecrementPoro();
			}
		}
	}
}
