/*
 * Sends the boss back into the pipe that BackgroundManager finds nearest at enable time. Each soft
 * update waits until that pipe is no more than 1.5 units ahead in X. The boss then stops track
 * running and player-following, and MoveToPositionRelativeToTargetBehavior moves it in 0.75 s to a
 * small fixed offset from the pipe. Arrival plays the duck-into-pipe animation. MoveToNextPart
 * then hides the boss, restarts running, disables this component and asks the boss manager for a
 * new action.
 */
using UnityEngine;

public class TwitchMoveToUpperPipeBehavior : MonoBehaviour
{
    #region Private Properties
    private Transform myTransform;
    private MoveToPositionRelativeToTargetBehavior moveTo;
    private RunAlongTrackBehavior run;
    private TwitchMoveTowardsPlayerBehavior poroMovement;
    private Transform pipe;
    private bool hasStarted;
    #endregion

    #region Set Up Methods
    protected void Awake()
    {
        myTransform = transform;
        moveTo = GetComponent<MoveToPositionRelativeToTargetBehavior>();
        run = GetComponent<RunAlongTrackBehavior>();
        poroMovement = GetComponent<TwitchMoveTowardsPlayerBehavior>();
    }

    protected void OnEnable()
    {
        pipe = BackgroundManager.instance.closestZaunPipe(myTransform, 1.5f);
        hasStarted = false;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    protected void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }
    #endregion

    #region On Arrival
    private void OnArrivedAtTarget(GameObject e)
    {
        // Unsubscribing on arrival stops repeated enables from stacking handlers on moveTo.
        moveTo.OnArrival -= OnArrivedAtTarget;
        TwitchAnimationController.instance.PlayDuckIntoPipeAnimation();
    }
    #endregion

    #region Move To Pipe
    private void SoftUpdate(GameObject e)
    {
        // hasStarted makes the setup run once per enable, even though the update handler stays
        // registered until the component is disabled.
        if (!hasStarted)
        {
            Vector3 pipeX = pipe.transform.position;

            if (pipeX.x <= myTransform.position.x + 1.5f)
            {
                moveTo.relativeDestination = new Vector3(-0.125f, -0.086f, 0.0f);
                moveTo.target = pipe;
                moveTo.OnArrival += OnArrivedAtTarget;
                moveTo.moveX = moveTo.moveY = true;
                moveTo.moveZ = false;
                moveTo.timeToArriveAtDestination = 0.75f;
                moveTo.enabled = true;
                run.enabled = false;
                poroMovement.enabled = false;
                TwitchAnimationController.instance.PlayRunBackIntoPipeAnimation();
                hasStarted = true;
            }
        }
    }

    public void MoveToNextPart()
    {
        TwitchAnimationController.instance.SetVisible(false);
        run.enabled = true;
        enabled = false;
        TwitchBossManager.instance.SetNewAction();
    }
    #endregion
}
