using UnityEngine;

/// <summary>
/// Moves with the target: each frame the object is moved by as much as the target moved since the
/// frame before, so it keeps the offset it had when it started following and its own movement
/// still adds to it. Toggling it off and on (or changing target) starts following from where the
/// two are now.
/// </summary>
public class FollowTargetScript : MonoBehaviour
{
	public Transform target;

	private Transform myTransform;
	private Transform followed;
	private Vector3 lastTargetPosition;

	private void Awake()
	{
		myTransform = transform;
	}

	private void OnEnable()
	{
		StartFollowing();
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	private void StartFollowing()
	{
		followed = target;
		if (followed != null)
		{
			lastTargetPosition = followed.position;
		}
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (target != followed)
		{
			StartFollowing();
			return;
		}
		if (followed == null)
		{
			return;
		}
		Vector3 targetPosition = followed.position;
		myTransform.position += targetPosition - lastTargetPosition;
		lastTargetPosition = targetPosition;
	}
}
