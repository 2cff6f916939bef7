/*
 * Moves a tossed boss body at a constant horizontal speed. It adds verticalMovementCurve, sampled
 * at elapsed time divided by verticalMovementDuration, to the y captured on enable. Updates are
 * skipped while the animation controller is paused.
 */
using UnityEngine;

public class VelKozTossedBodyMovementBehavior : MonoBehaviour
{
	public float speed;
	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;

	private Transform myTransform;

	private float currentTime;

	private float originalYRelativeToCamera;

	private void Awake()
	{
		myTransform = transform;
	}

	private void OnEnable()
	{
		currentTime = 0;
		
		originalYRelativeToCamera = myTransform.position.y;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (VelKozAnimationController.instance.isPaused)
		{
			return;
		}

		currentTime += Time.deltaTime;

		float locationX = myTransform.position.x + (speed * Time.deltaTime);
		
		// Example: with duration 2, one second elapsed samples the curve at 0.5. Nothing stops the
		// clock at 1, so later samples go past the curve's end.
		float normalizedCurrentTime = currentTime / verticalMovementDuration;
		 
		float initialHeight = originalYRelativeToCamera;

		float verticalMovement = verticalMovementCurve.Evaluate(normalizedCurrentTime);

		float finalHeight = initialHeight + verticalMovement;

		myTransform.position = new Vector3(locationX, finalHeight, myTransform.position.z);
	}
}
