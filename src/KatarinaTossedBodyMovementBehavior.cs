/*
 * Moves the boss along a tossed arc: x advances at a constant speed while y is the y held at
 * enable plus verticalMovementCurve sampled at elapsed time over verticalMovementDuration. Motion
 * and time stop while the animation controller reports a pause, and nothing here disables the
 * component, so it runs until disabled elsewhere.
 */
using UnityEngine;

public class KatarinaTossedBodyMovementBehavior : MonoBehaviour
{
    public AnimationCurve verticalMovementCurve;
    public float verticalMovementDuration;
    private float currentTime;
    private float originalYRelativeToCamera;
    public float speed;
    private Transform myTransform;

    // Functions
    private void Awake()
    {
        this.myTransform = base.transform;
    }

    private void OnEnable()
    {
        this.currentTime = 0f;
        this.originalYRelativeToCamera = this.myTransform.position.y;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        if (KatarinaAnimationController.instance.isPaused == false)
        {
            this.currentTime += Time.deltaTime;
            float xPos = this.myTransform.position.x + (this.speed * Time.deltaTime);
            // relativeTime is not clamped and keeps growing past 1, so the curve is sampled beyond
            // its duration.
            float relativeTime = this.currentTime / this.verticalMovementDuration;                        
			
            float yPos = this.originalYRelativeToCamera;
            float curveAmount = this.verticalMovementCurve.Evaluate(relativeTime);
            float destinationY = yPos + curveAmount;
            this.myTransform.position = new Vector3(xPos, destinationY, this.myTransform.position.z);
        }
    }
}
