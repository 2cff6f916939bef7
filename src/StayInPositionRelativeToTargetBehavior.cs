/*
 * Each final soft update, sets the selected axes of this object's position to the target's
 * position plus relativeDestination. Unselected axes keep their current values. For example, with
 * target x 4 and relative x 1, x becomes 5.
 */
using UnityEngine;

public class StayInPositionRelativeToTargetBehavior : MonoBehaviour
{
	public Vector3 relativeDestination;

	public Transform target;

	public bool moveX;

	public bool moveY;

	public bool moveZ;

	private Transform myTransform;

	private void Awake()
	{
		myTransform = transform;
	}

	private void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
	}


	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		// Each ternary reads the target only when its axis flag is set, so a null target is
		// touched only if at least one axis is selected.
		myTransform.position = new Vector3(!moveX ? myTransform.position.x : target.position.x + relativeDestination.x,
											!moveY ? myTransform.position.y : target.position.y + relativeDestination.y,
											!moveZ ? myTransform.position.z : target.position.z + relativeDestination.z);
	}
}
