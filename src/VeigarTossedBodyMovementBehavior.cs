/*
 * Moves a tossed body at a constant horizontal speed, while its y is the y captured on enable plus
 * verticalMovementCurve evaluated at elapsed time over verticalMovementDuration. Frames where
 * Veigar's animation controller is paused are skipped, so the time does not advance. The component
 * does not disable itself.
 */
using UnityEngine;

public class VeigarTossedBodyMovementBehavior : MonoBehaviour
{
	public float speed;
	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;
	
	private Transform myTransform;
	private float currentTime;
	private float originalYRelativeToCamera;
	
	void Awake ()
	{
		myTransform = transform;
	}
	
	void OnEnable()
	{
		currentTime = 0;
		originalYRelativeToCamera = myTransform.position.y;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher)
	{
        if (!VeigarAnimationController.instance.isPaused)
        {
            currentTime += Time.deltaTime;

            // Example: duration 2 with 1 second elapsed gives stage 0.5. Once stage passes 1, the
            // curve's value past its last key depends on the curve's wrap mode.
            float newX = myTransform.position.x + speed * Time.deltaTime,
                  stage = (currentTime / verticalMovementDuration),
                  yRelative = originalYRelativeToCamera,
                  yOffset = verticalMovementCurve.Evaluate(stage),
                  newY = yRelative + yOffset;
            myTransform.position = new Vector3(newX, newY, myTransform.position.z);
        }
	}
}
