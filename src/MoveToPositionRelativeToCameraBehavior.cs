/*
 * Moves the object toward a point offset from the main camera, on the axes selected by moveX,
 * moveY and moveZ. After an optional delay the move lasts timeToArriveAtDestination; the component
 * then raises OnArrival and disables itself. The destination is recomputed every frame, so the
 * object follows the camera while it travels. With moveDuringSoftPause set, the same update also
 * runs during soft pause.
 */
using UnityEngine;

public class MoveToPositionRelativeToCameraBehavior : MonoBehaviour
{
	public delegate void EventHandler(GameObject e);

	public float timeToArriveAtDestination;

	public Vector3 relativeDestination;

	public bool moveX;

	public bool moveY;

	public bool moveZ;

	public float delay;

	public bool moveDuringSoftPause;

	private Transform myTransform;

	private Transform cameraTransform;

	private float speed;

	private float currentTime;

	private bool canStart;

	public event EventHandler OnArrival;

	private void Awake()
	{
		myTransform = base.transform;
		cameraTransform = CameraManager.instance.main.transform;
	}

	private void OnEnable()
	{
		Vector3 targetPosition = cameraTransform.position + relativeDestination;
		// Axes that are not selected keep the object's current coordinate. The y target sits 0.1
		// below the camera-relative point.
		targetPosition = new Vector3(moveX ? targetPosition.x : myTransform.position.x, moveY ? (targetPosition.y - 0.1f) : myTransform.position.y, moveZ ? targetPosition.z : myTransform.position.z);
		// This speed is provisional: it is recomputed when the delay expires.
		speed = Vector3.Distance(myTransform.position, targetPosition) / timeToArriveAtDestination;
		currentTime = 0f;
		canStart = false;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
		if (moveDuringSoftPause)
		{
			SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftPause, SoftUpdate);
		}
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
		// Removal mirrors OnEnable, so moveDuringSoftPause must keep the value it had when the
		// component was enabled.
		if (moveDuringSoftPause)
		{
			SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftPause, SoftUpdate);
		}
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		Vector3 targetPosition = cameraTransform.position + relativeDestination;
		targetPosition = new Vector3(moveX ? targetPosition.x : myTransform.position.x, moveY ? (targetPosition.y - 0.1f) : myTransform.position.y, moveZ ? targetPosition.z : myTransform.position.z);
		// When the delay ends, the timer is zeroed so the travel time counts from here. Speed
		// becomes the distance over the full travel time; for example, 3 units over 1.5 s gives 2
		// units per second.
		if (!canStart && currentTime >= delay)
		{
			currentTime = 0f;
			canStart = true;
			speed = Vector3.Distance(myTransform.position, targetPosition) / (timeToArriveAtDestination - currentTime);
		}
		if (canStart)
		{
			// After the full travel time the object jumps to the current target, even if the
			// camera has moved since the speed was set.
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
}
