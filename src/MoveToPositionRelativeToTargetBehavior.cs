/*
 * Moves the object toward a point offset from the target transform, on the axes chosen by moveX,
 * moveY and moveZ. After an optional delay the move takes timeToArriveAtDestination; the component
 * then raises OnArrival and disables itself. The destination is rebuilt every frame, so the object
 * follows a moving target. With moveDuringSoftPause set, it also advances during soft pause.
 */
using UnityEngine;

public class MoveToPositionRelativeToTargetBehavior : MonoBehaviour
{
	public delegate void EventHandler(GameObject e);

	public float timeToArriveAtDestination;

	public Vector3 relativeDestination;

	public Transform target;

	public bool moveX;

	public bool moveY;

	public bool moveZ;

	public float delay;

	public bool moveDuringSoftPause;

	private Transform myTransform;

	private float speed;

	private float currentTime;

	/// <summary>
	/// canStart is public but reset in OnEnable, so a value set before enabling is overwritten.
	/// </summary>
	public bool canStart;

	public event EventHandler OnArrival;

	private void Awake()
	{
		myTransform = base.transform;
	}

	private void OnEnable()
	{
		// target must be assigned before the component is enabled, because its position is read
		// here.
		Vector3 targetPosition = target.position + relativeDestination;
		targetPosition = new Vector3(moveX ? targetPosition.x : myTransform.position.x, moveY ? targetPosition.y : myTransform.position.y, moveZ ? targetPosition.z : myTransform.position.z);
		// This first speed is replaced when the delay finishes.
		speed = Vector3.Distance(myTransform.position, targetPosition) / timeToArriveAtDestination;
		currentTime = 0f;
		canStart = false;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (moveDuringSoftPause)
		{
			SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
		}
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (moveDuringSoftPause)
		{
			SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
		}
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		Vector3 targetPosition = target.position + relativeDestination;
		targetPosition = new Vector3(moveX ? targetPosition.x : myTransform.position.x, moveY ? targetPosition.y : myTransform.position.y, moveZ ? targetPosition.z : myTransform.position.z);
		// The timer restarts at the end of the delay, and speed is the distance over the whole
		// travel time; for example, 4 units over 2 s gives 2 units per second.
		if (!canStart && currentTime >= delay)
		{
			currentTime = 0f;
			canStart = true;
			speed = Vector3.Distance(myTransform.position, targetPosition) / (timeToArriveAtDestination - currentTime);
		}
		if (canStart)
		{
			// Once the time is up, the object jumps to the current destination, wherever the
			// target has moved.
			if (currentTime >= timeToArriveAtDestination)
			{
				myTransform.position = targetPosition;
			}
			else
			{
				myTransform.position = Vector3.MoveTowards(myTransform.position, targetPosition, speed * Time.deltaTime);
			}
			// OnArrival fires only on an exact position match, which the snap above guarantees
			// once time is up.
			if (myTransform.position == targetPosition)
			{
				if (this.OnArrival != null)
				{
					this.OnArrival(base.gameObject);
				}
				base.enabled = false;
			}
		}
	}

	public void ClearEvents()
	{
		// Drops every OnArrival subscriber. Unlike OnEnable, this is not called automatically.
		this.OnArrival = null;
	}
}
