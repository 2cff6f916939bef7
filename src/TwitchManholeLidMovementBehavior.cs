/*
 * On enable, records the y of the lane closest to the lid, restarts the lid animation from its
 * start and turns off z adjustment. Each soft update while the Twitch animation controller isn't
 * paused, it moves x at speed and sets y to that lane y plus the curve value at elapsed over
 * duration. When the duration is reached, it re-enables z adjustment and disables itself.
 */
using UnityEngine;

public class TwitchManholeLidMovementBehavior : MonoBehaviour
{
	public float speed;

	public AnimationCurve verticalMovementCurve;

	public float verticalMovementDuration;

	public float initialZOffset;

	public float finalZOffset;

	private Transform myTransform;

	private float currentTime;

	private float originalYRelativeToCamera;

	private tk2dSpriteAnimator animator;

	private AdjustZPositionBasedOnYPosition adjustZ;

	private void Awake()
	{
		myTransform = transform;
		animator = GetComponent<tk2dSpriteAnimator>();
		adjustZ= GetComponent<AdjustZPositionBasedOnYPosition>();
	}

	private void OnEnable()
	{
		currentTime = 0f;
		originalYRelativeToCamera = LaneManager.instance.ClosestLaneToObject(myTransform).position.y;
		animator.PlayFrom("manhole_lid", 0f);
		// Z adjustment stays off during the arc; this script keeps z unchanged until it hands z
		// back at the end.
		adjustZ.enabled = false;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		// While paused, time does not advance, so the arc resumes from the same point afterwards.
		if(!TwitchAnimationController.instance.isPaused)
		{
		currentTime += Time.deltaTime;
		
		float posX = myTransform.position.x + speed * Time.deltaTime;
		// Example: a duration of 0.5 with 0.25 elapsed evaluates the curve at 0.5; the last tick
		// can evaluate slightly past 1.
		float normalized = currentTime / verticalMovementDuration;
		float originY = originalYRelativeToCamera;
		float curveOffset = verticalMovementCurve.Evaluate(normalized);
		float posY = originY + curveOffset;
		
		myTransform.position = new Vector3(posX, posY, myTransform.position.z);

		if(currentTime >= verticalMovementDuration)
		{
			this.adjustZ.enabled = true;
			enabled = false;
		}
		}
	}
}
