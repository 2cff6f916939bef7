/*
 * Pushes the object up or down in a randomly chosen direction until timeToWearOff seconds have
 * passed. OnEnable cancels the stunned, whimsy and frozen states, sets movement.isOnFire, chooses
 * a first direction and registers for EarlySoftUpdate. Each update advances a total timer and an
 * interval timer, picks a new random direction whenever an interval ends, and moves only when
 * ControlsManager allows it. OnDisable clears the fire flag and switches back to the running
 * animation.
 */
using UnityEngine;

public class FireBehavior : MonoBehaviour
{
    public float timeToWearOff;
    public float timeIntervalToChangeDirection;
    public float movementMultiplier;
    private PlayerMovementBehavior movement;
    private bool movingDown;
    private float currentTime;
    private float currentIntervalTime;

    private void Awake()
    {
        movement = GetComponent<PlayerMovementBehavior>();
    }

    private void OnEnable()
    {
        // StunnedBehavior, WhimsyTransformBehavior and FrozenBehavior must all sit on this object;
        // a missing one makes GetComponent return null and this check throw.
        if (GetComponent<StunnedBehavior>().enabled)
        {
            GetComponent<StunnedBehavior>().enabled = false;
        }
        if (GetComponent<WhimsyTransformBehavior>().enabled)
        {
            GetComponent<WhimsyTransformBehavior>().enabled = false;
        }
        if (GetComponent<FrozenBehavior>().enabled)
        {
            GetComponent<FrozenBehavior>().enabled = false;
        }
        movement.isOnFire = true;
        currentTime = 0f;
        ChangeDirection();
        PlayerAnimationController.instance.PlayStunnedAnimation(false);
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
        // Guards against references that are already gone when the component is disabled.
        if (movement != null)
        {
            movement.isOnFire = false;
        }
        if (PlayerAnimationController.instance != null)
        {
            PlayerAnimationController.instance.PlayRunningAnimation(false, 0, false, 1f);    
        }
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        currentTime += Time.deltaTime;
        currentIntervalTime += Time.deltaTime;

        if (currentTime >= timeToWearOff)
        {
            // The rest of this update still runs after disabling, so one last move is applied on
            // the frame the effect ends.
            this.enabled = false;
        }

        if (currentIntervalTime >= timeIntervalToChangeDirection)
        {
            ChangeDirection();
        }

        if (ControlsManager.PlayerCanMove(false))
        {
            if (movingDown)
            {
                movement.MoveDown(movementMultiplier);
            }
            else
            {
                movement.MoveUp(movementMultiplier);
            }
        }
    }

    private void ChangeDirection()
    {
        // Range(0, 2) on ints returns 0 or 1, so down and up are equally likely.
        movingDown = Random.Range(0, 2) >= 1;
        // Resetting the interval timer here means each direction lasts a full
        // timeIntervalToChangeDirection.
        currentIntervalTime = 0f;
    }
}
