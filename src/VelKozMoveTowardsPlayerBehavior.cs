/*
 * Slides the boss along x toward a target that moves from an initial offset beside the player to
 * 1.45 units from the player as poros are grabbed. GrabPoro and DecrementPoro adjust
 * numPorosGrabbed and restart the decay timer. SoftUpdate, hooked on enable, recomputes the target
 * each tick, steps toward it and snaps to it on overshoot. It can also drop one grabbed poro after
 * timeToDecrementPoro seconds without a change.
 */
using UnityEngine;

public class VelKozMoveTowardsPlayerBehavior : MonoBehaviour
{
	public int numPorosToGrabbableRange;
	public float towardsSpeed;
	public float awaySpeed;
	public bool shouldMoveBackOverTime;
	public float timeToDecrementPoro;
	public bool shouldMove;
	public bool isMoving;
	
	private Transform myTransform;
	private Transform playerTransform;
	
	[HideInInspector]
	public int numPorosGrabbed;

	/// <summary>
	/// This is the starting x offset from the player. A value of 0 means unset and is filled from
	/// the current offset on enable.
	/// </summary>
	private float initialPosition;
	
	private float currentTime;
	
	private bool movingBackDueToDecrement;

	private void Awake()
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
	
		// The count is capped at numPorosToGrabbableRange, so grabs beyond that no longer move the
		// target.
		numPorosGrabbed = Mathf.Min(numPorosGrabbed + 1, numPorosToGrabbableRange);	
	}
	
	public void DecrementPoro()
	{
		currentTime = 0;

		movingBackDueToDecrement = true;

		numPorosGrabbed = Mathf.Max(numPorosGrabbed - 1, 0);
	}
	
	public void ResetPosition()
	{
		SetPosition(1.8f);
	}

	public void SetPosition(float position)
	{
		initialPosition = position;
	}

	private void OnEnable()
	{
		if (initialPosition == 0)
		{
			initialPosition = myTransform.position.x - playerTransform.position.x;
		}

		currentTime = 0;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject dispatcher)
	{
		if (!shouldMove)
		{
			return;
		}
		
		int numPoros = numPorosGrabbed;
	
		float initialTarget = playerTransform.position.x + initialPosition;
		float finalTarget = playerTransform.position.x + 1.45f;
		
		// Example: initialPosition 1.8, range 4 and 2 poros grabbed give target = px + 1.8 - 0.35
		// * 0.5 = px + 1.625.
		float target = initialTarget - ((initialTarget - finalTarget) *(numPoros / (float)numPorosToGrabbableRange));

		if (myTransform.position.x > target)
		{
			isMoving = true;

			myTransform.Translate(-towardsSpeed * Time.deltaTime, 0f, 0f);

			if (myTransform.position.x < target)
			{
				isMoving = false;

				// On overshoot the boss snaps exactly to the target, so it never passes it.
				myTransform.position = new Vector3(target, myTransform.position.y, myTransform.position.z);
			}
		}
		else if (myTransform.position.x < target)
		{
			isMoving = true;

			// Retreating after a decrement uses a quarter of towardsSpeed; any other retreat uses
			// awaySpeed.
			float speed = movingBackDueToDecrement ? (towardsSpeed / 4) : awaySpeed;
			
			myTransform.Translate(speed * Time.deltaTime, 0f, 0f);
			
			if (myTransform.position.x > target)
			{
				isMoving = false;

				myTransform.position = new Vector3(target, myTransform.position.y, myTransform.position.z);
				
				movingBackDueToDecrement = false;
			}
		}
		
		if (shouldMoveBackOverTime)
		{
			currentTime += Time.deltaTime;
			
			// Only grabs and decrements reset currentTime. Without new grabs, one poro is dropped
			// every timeToDecrementPoro seconds until the count reaches zero.
			if (currentTime >= timeToDecrementPoro)
			{
				DecrementPoro();
			}
		}
	}
}
