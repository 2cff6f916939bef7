/*
 * Moves a tossed body at a constant horizontal speed while setting its y to the starting height
 * plus a curve value. Time and motion both stop while AnnieAnimationController is paused.
 */
using UnityEngine;

public class AnnieTossedBodyMovementBehavior : MonoBehaviour
{
    public float speed;
    public AnimationCurve verticalMovementCurve;
    public float verticalMovementDuration;

    private Transform myTransform;
    private float originalYRelativeToCamera;
    private float currentTime;

    void Awake()
    {
        myTransform = transform;
    }

    void OnEnable()
    {
        currentTime = 0;
        // The captured world y is the base that each frame's curve value is added to.
        originalYRelativeToCamera = myTransform.position.y;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        if (!AnnieAnimationController.instance.isPaused)
        {
            currentTime += Time.deltaTime;

            // The x step is speed times frame time, e.g. speed 3 at 0.02 s per frame moves 0.06
            // units.
            float newX = myTransform.position.x + speed * Time.deltaTime;
            // Not clamped, so once currentTime exceeds the duration the curve is evaluated past 1.
            float normalizedTime = currentTime / verticalMovementDuration;

            float yRelativeToCamera = originalYRelativeToCamera;
            float yOscillation = verticalMovementCurve.Evaluate(normalizedTime);
            float newY = yRelativeToCamera + yOscillation;
            myTransform.position = new Vector3(newX, newY, myTransform.position.z);
        }
    }
}
