/*
 * Plays the sequence in which the boss catches the player. Enabling it removes control, ends any
 * grab in progress, and sends this object and the main camera after the player. SoftUpdate uses
 * one timer for two stages. First it waits timeToDelayEating and starts the eating animation.
 * Then, once OnArrival has also fired, it waits timeToEnableTaps, enables the player's
 * BreakOutOfNasherBehavior and disables itself.
 */
using UnityEngine;

public class BaronNasherEatPlayerBehavior : MonoBehaviour {
    public float timeToDelayCameraArrival;
    public float timeToDelayEating;
    public float timeToEnableTaps;

    private MoveToPositionRelativeToTargetBehavior movement;
    private MoveToPositionRelativeToTargetBehavior cameraMovement;
    private float currentTime;
    private bool playerInMiddle;

    private bool hasEaten;

    private void Awake() {
        movement = GetComponent<MoveToPositionRelativeToTargetBehavior>();
        cameraMovement = Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
    }
    private void OnEnable (){
        ControlsManager.canControl = false;
        // Subscribed here and removed by OnPlayerArrival itself, so the handler runs for one
        // arrival only.
        ControlsManager.playerMoveToLane.OnArrival += OnPlayerArrival;
        this.currentTime = 0f;
        this.playerInMiddle = false;
        this.hasEaten = false;

        UnityEngine.Transform grabTransform = ChampionManager.instance.playerTransform.FindChild("grab");
        GrabExpandBehavior grabExpand = grabTransform.GetComponent<GrabExpandBehavior>();
        GrabRetractBehavior grabRetract = grabTransform.GetComponent<GrabRetractBehavior>();
        // A grab that is still expanding or retracting is stopped, and its end animation is
        // played.
        if (grabExpand.enabled || grabRetract.enabled){
            grabExpand.enabled = false;
            grabRetract.enabled = true;
            grabRetract.enabled = false;

            PlayerAnimationController.instance.PlayEndGrabAnimation();
        }

        Transform poro = grabTransform.transform.FindChild("poro(Clone)");
        if (poro != null) {
            poro.GetComponent<PoroCollisionBehavior>().StuffPoro();
        }

        movement.relativeDestination = new Vector3(-0.5f, 0f, 0f);
        cameraMovement.relativeDestination = new Vector3(0.05f, 0f, 0f);

        BaronNasherAnimationController.instance.PlayRunningAnimation(true, 2f);

        movement.target = cameraMovement.target = ChampionManager.instance.playerTransform;
        // Both movers take the player's lane travel time plus timeToDelayCameraArrival, so they
        // arrive after the player's move ends.
        movement.timeToArriveAtDestination = cameraMovement.timeToArriveAtDestination = ControlsManager.playerMoveToLane.timeToArriveAtDestinationLane + timeToDelayCameraArrival;
        movement.enabled = cameraMovement.enabled = true;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }
    private void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }
    private void SoftUpdate(GameObject dispatcher){
        if (!this.hasEaten) {
            this.currentTime += Time.deltaTime;
            if (this.currentTime >= timeToDelayEating) {
                BaronNasherAnimationController.instance.PlayEatingChampionAnimation();
                this.hasEaten = true;
                SpeedManager.instance.shouldUpdate = false;
                // Reset so the second stage measures timeToEnableTaps from the moment of eating,
                // even if the player arrived earlier.
                this.currentTime = 0f;
            }
        }
        if (playerInMiddle && hasEaten) {
            this.currentTime += Time.deltaTime;
            // The comparison is strictly greater, so even with timeToEnableTaps at 0 this waits
            // for a frame with positive delta time.
            if (this.currentTime > this.timeToEnableTaps) {
                ChampionManager.instance.player.GetComponent<BreakOutOfNasherBehavior>().enabled = true;
                this.enabled = false;
            }
        }
    }
    private void OnPlayerArrival(GameObject player) {
        ControlsManager.playerMoveToLane.OnArrival -= OnPlayerArrival;
        playerInMiddle = true;
    }
}
