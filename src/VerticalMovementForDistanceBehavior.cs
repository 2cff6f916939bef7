/*
 * Moves the object along its local y axis at speed per second from the y it had when enabled,
 * until it has covered distanceToTravel. It then snaps to exactly that distance, raises
 * OnEndMovement with its transform and disables itself. With flipOnNegative set and a negative
 * speed, the y scale is -1.
 */
using System;
using UnityEngine;

public class VerticalMovementForDistanceBehavior : MonoBehaviour
{
	public event EventHandler OnEndMovement;
	public delegate void EventHandler(Transform e);
	
	public float distanceToTravel;

	public float speed;

	public bool flipOnNegative;

	private Transform myTransform;

	private float originY;

	private void Awake()
	{
		myTransform = transform;
	}

	private void OnEnable()
	{
		originY = myTransform.position.y;
		myTransform.localScale = new Vector3(1, (flipOnNegative && speed < 0 ? -1 : 1), 1);

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		myTransform.Translate(0f, speed * Time.deltaTime, 0f);

		if(Mathf.Abs(myTransform.position.y - originY) >= distanceToTravel)
		{	
			// The overshoot from the last step is removed. Example: origin 1, distance 2 and speed
			// -3 end at exactly y -1.
			myTransform.position = new Vector3(myTransform.position.x, originY + (distanceToTravel * (speed < 0 ? -1 : 1)), myTransform.position.z);
			
			if(OnEndMovement != null)
				OnEndMovement(myTransform);
			
			enabled = false;
		}
	}
}
