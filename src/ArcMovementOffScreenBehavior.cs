/*
 * Moves a pooled object along an arc that the camera carries along. Its x is interpolated by a
 * curve from a start point near the camera to 3 units beyond it, and its y is offset from the
 * starting height by a second curve. It returns itself to its pool once it passes 2 units in front
 * of the camera.
 */
using UnityEngine;

public class ArcMovementOffScreenBehavior : MonoBehaviour
{
	public float timeToGoOffScreen;
	public AnimationCurve xPositionCurve;
	public AnimationCurve yPositionCurve;

    private Transform myTransform;
    private GameObjectPool pool;
    private FollowTargetScript follow;

    private float currentTime;

    private float originalXRelativeToCamera;
    private float originalYRelativeToCamera;
    private Transform cameraTransform;

    private void Awake()
    {
        this.myTransform = this.transform;
        this.pool = PrefabManager.instance.ObjectPool(this.gameObject.name.Replace("(Clone)", string.Empty));
        this.follow = this.GetComponent<FollowTargetScript>();
        this.follow.target = CameraManager.instance.cameraTarget;
        this.cameraTransform = Camera.main.transform;
    }

    private void OnEnable()
    {
        this.currentTime = 0;

        this.follow.enabled = true;

        // The x is kept as an offset from the camera so the arc keeps pace with the camera; the y
        // is stored as an absolute value.
        this.originalXRelativeToCamera = this.myTransform.position.x - this.cameraTransform.position.x;
        this.originalYRelativeToCamera = this.myTransform.position.y;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher)
	{
		this.currentTime += Time.deltaTime;
		
		float timePercentage = this.currentTime / this.timeToGoOffScreen;
		
		// X
		float currentX = this.originalXRelativeToCamera + this.cameraTransform.position.x + 0.15f;
		float endX = currentX + 3;

        float newX = this.xPositionCurve.Evaluate(timePercentage);

        currentX = (endX - currentX) * newX + currentX;
				
		// Y
		float currentY = this.originalYRelativeToCamera;
		float newY = this.yPositionCurve.Evaluate(timePercentage);
		
		currentY = currentY + newY;
		
		this.myTransform.position = new Vector3(currentX, currentY, this.myTransform.position.z);

        // The component disables itself before the unspawn so it receives no further updates.
        if (currentX > this.cameraTransform.position.x + 2)
        {
            this.enabled = false;
            this.pool.Unspawn(this.gameObject);
        }
	}
}
