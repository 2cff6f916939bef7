/*
 * Detaches the object, waits timeToDelay, then moves it in x and y toward target.position +
 * localPositionOnArrival over timeToArrive, and disables itself. OnDisable does the arrival work:
 * it parents the object to target at localPositionOnArrival and raises OnArrival. Because of this,
 * disabling the component early also attaches the object and fires the event.
 */
using UnityEngine;

public class MoveToObjectAndAttachAsChildBehavior : MonoBehaviour
{
	public delegate void EventHandler();

	public Transform target;

	public float timeToDelay;

	public float timeToArrive;

	public Vector3 localPositionOnArrival;

	private Transform myTransform;

	private float currentTime;

	private bool hasStarted;

	public event EventHandler OnArrival;

	private void Awake()
	{
		myTransform = base.transform;
	}

	private void OnEnable()
	{
		currentTime = 0f;
		hasStarted = false;
		// Unparenting and resetting the scale to one make the later Translate work in unscaled
		// world units.
		myTransform.parent = null;
		myTransform.localScale = Vector3.one;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (myTransform != null && target != null)
		{
			myTransform.parent = target;
			myTransform.localPosition = localPositionOnArrival;
		}
		if (this.OnArrival != null)
		{
			this.OnArrival();
		}
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (!hasStarted)
		{
			currentTime += Time.deltaTime;
			if (currentTime >= timeToDelay)
			{
				hasStarted = true;
				currentTime = 0f;
			}
			return;
		}
		// Each axis speed is the remaining distance over the remaining time, recomputed every
		// frame so a moving target is still reached on schedule; for example, 2 units left with
		// 0.5 s to go gives 4 units per second.
		float xSpeed = (target.position.x + localPositionOnArrival.x - myTransform.position.x) / (timeToArrive - currentTime);
		float ySpeed = (target.position.y + localPositionOnArrival.y - myTransform.position.y) / (timeToArrive - currentTime);
		myTransform.Translate(xSpeed * Time.deltaTime, ySpeed * Time.deltaTime, 0f);
		currentTime += Time.deltaTime;
		// Movement ends when time runs out or when x exactly matches the destination.
		if (!(currentTime >= timeToArrive) && myTransform.position.x != target.position.x + localPositionOnArrival.x)
		{
			return;
		}
		base.enabled = false;
	}
}
