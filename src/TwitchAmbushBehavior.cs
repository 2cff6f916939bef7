/*
 * Runs Twitch's ambush hop. On enable, it stops poro-driven movement and turns on invisibility,
 * waiting timeAfterInvisibilityToStart if invisibility had to be switched on, then plays the hop
 * animation. ExecuteHop picks a new x offset from the camera and a random y within the player's
 * bounds, and starts the relative move. When the move arrives, FinishHop starts a countdown; after
 * timeToWaitAfterHop, SoftUpdate disables the component and asks the boss manager for the next
 * action.
 */
using UnityEngine;

public class TwitchAmbushBehavior : MonoBehaviour {
    public float timeToWaitAfterHop;

    public float minBoundRelativeToCamera;
    public float maxBoundRelativeToCamera;
    public float minDistanceToMove;
    public float timeAfterInvisibilityToStart;

    private Transform myTransform;
    private Transform cameraTransform;
    private MoveToPositionRelativeToTargetBehavior move;
    private TwitchMoveTowardsPlayerBehavior poroMovement;
    private TwitchInvisibilityBehavior invisibility;
    private BoundedMovement playerBounds;

    private float currentTime;
    private bool isReadyToCountdown;

    void Awake() {
        myTransform = transform;
        cameraTransform = Camera.main.transform;
        move = GetComponent<MoveToPositionRelativeToTargetBehavior>();
        poroMovement = GetComponent<TwitchMoveTowardsPlayerBehavior>();
        invisibility = GetComponent<TwitchInvisibilityBehavior>();
        // The player's bounded-movement limits supply the y range for each hop.
        playerBounds = ChampionManager.instance.player.GetComponent<BoundedMovement>();
    }

    void OnEnable() {
        isReadyToCountdown = false;
        poroMovement.enabled = false;

        if (!invisibility.enabled) {
            invisibility.enabled = true;
            // Invoke runs on Unity's clock, so this delay is not held by the soft pause.
            Invoke("StartProcess", timeAfterInvisibilityToStart);
        } else {
            StartProcess();
        }

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void OnDisable() {
        if (move != null) {
            // Clearing events drops a pending FinishHop handler when the ambush is disabled
            // mid-hop.
            move.ClearEvents();
            move.enabled = false;
        }

        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void SoftUpdate(GameObject e) {
        if (isReadyToCountdown) {
            currentTime += Time.deltaTime;
            if (currentTime >= timeToWaitAfterHop) {
                // The component is disabled before asking for a new action.
                enabled = false;
                TwitchBossManager.instance.SetNewAction();
            }
        }
    }

    public void StartProcess() {
        TwitchAnimationController.instance.PlayHopAnimation();
    }

    public void ExecuteHop() {
        float xPosDistanceToCamera = myTransform.position.x - cameraTransform.position.x;

        // The integer Range returns 0, 1 or 2, so this is true two times in three before the bound
        // checks below.
        bool shouldMoveFurtherAway = UnityEngine.Random.Range(0, 3) >= 1;
        // ensures proper behavior if the boss needs to move away / closer to adhere to the distance limits relative to the camera - avoids having it move closer to the camera when it's too close, etc
        if (xPosDistanceToCamera - minDistanceToMove < minBoundRelativeToCamera) {
            shouldMoveFurtherAway = false;
        } else if (xPosDistanceToCamera + minDistanceToMove > maxBoundRelativeToCamera) {
            shouldMoveFurtherAway = true;
        }

        if (shouldMoveFurtherAway) {
            // The two branches give distances at least minDistanceToMove from the current one. For
            // example, a current distance of 6, minDistanceToMove 2 and bounds 2–10 give 2–4 in
            // this branch and 8–10 in the other.
            xPosDistanceToCamera = UnityEngine.Random.Range(minBoundRelativeToCamera, xPosDistanceToCamera - minDistanceToMove);
        } else {
            xPosDistanceToCamera = UnityEngine.Random.Range(xPosDistanceToCamera + minDistanceToMove, maxBoundRelativeToCamera);
        }

        // The float Range includes both bounds.
        float yPosVariable = UnityEngine.Random.Range(playerBounds.BOTTOM_BOUND, playerBounds.TOP_BOUND);

        // Each hop takes 0.4 s to reach its destination.
        move.timeToArriveAtDestination = 0.4f;
        move.relativeDestination = new Vector3(xPosDistanceToCamera, yPosVariable, 0);
        move.target = cameraTransform;
        move.moveX = move.moveY = true; move.moveZ = false;
        move.OnArrival += new MoveToPositionRelativeToTargetBehavior.EventHandler(FinishHop);
        move.enabled = true;
    }

    private void FinishHop(GameObject e) {
        move.OnArrival -= new MoveToPositionRelativeToTargetBehavior.EventHandler(FinishHop);
        // The wait after the hop is counted from arrival, not from the hop's start.
        isReadyToCountdown = true;
        currentTime = 0;
    }
}
