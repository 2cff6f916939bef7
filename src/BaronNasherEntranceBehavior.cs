/*
 * Scripts the boss's entrance. On enable it forces lane 3, shakes the cameras, records the
 * encounter and schedules the boss music. SoftUpdate waits timeToDelayEntrance, then moves this
 * object and the main camera toward fixed x offsets from the player. It sends the tagged bystander
 * running off 0.875 seconds later and disables itself once the shake time has also passed.
 * OnDisable snaps this object to its final offset and enables the title card, so the card only
 * starts after the entrance.
 */
using UnityEngine;

public class BaronNasherEntranceBehavior : MonoBehaviour {
    public float timeToDelayEntrance;
    public float cameraShakeSpeed;
    public float timeToShakeCamera;
    public float destinationPlayerOffset;
    

    public float cameraOffset;
    public float cameraTimeToArriveAtDestination;

    //Local 
    private Transform myTransform;
    private Transform cameraTransform;
    private float currentTime;
    private BossTitleCardBehavior titleCard;

    private MoveToPositionRelativeToTargetBehavior myMovement;
    private MoveToPositionRelativeToTargetBehavior cameraMovement;
    private Transform playerTransform;
    private bool hasMadeBraumRunAway;
    
    private void Awake() {
        myTransform = transform;
        cameraTransform = CameraManager.instance.main.transform;
        titleCard = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
        myMovement = myTransform.GetComponent<MoveToPositionRelativeToTargetBehavior>();
        cameraMovement = cameraTransform.GetComponent<MoveToPositionRelativeToTargetBehavior>();
        playerTransform = ChampionManager.instance.playerTransform;
    }

    private void OnEnable() {
        this.currentTime = 0f;
        ControlsManager.forcedLane = 3;

        CameraManager.instance.ShakeCameras(0.02f, false, true, false, 0f, cameraShakeSpeed, 0f, timeToShakeCamera, cameraShakeSpeed);

        StatisticsManager.IncrementStatistic(StatisticsManager.numBaronNashorEncountersKey);
        EventManager.instance.QueueEvent(new BossEncounteredEvent(BossManager.instance.currentBoss));

        // The music delay is the sum of the entrance delay, the shake time, and the title card's
        // own delay and travel time; for example, 1 + 2 + 0.5 + 0.5 passes 4.
        BossManager.instance.StartBossMusic(this.timeToDelayEntrance + this.timeToShakeCamera + this.titleCard.timeToDelayEntrance + this.titleCard.timeToArriveOnScreen);

        this.hasMadeBraumRunAway = false;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    private void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
        // Snapping x ensures the end position even if the move had not arrived yet; the null
        // checks cover objects already destroyed, such as during scene teardown.
        if (myTransform != null && playerTransform != null) {
            this.myTransform.position = new Vector3(this.playerTransform.position.x + this.destinationPlayerOffset, this.myTransform.position.y, this.myTransform.position.z);
        }
        if (titleCard != null) {
            this.titleCard.enabled = true;
        }
    }

    private void SoftUpdate(GameObject dispatcher) {
        this.currentTime += Time.deltaTime;

        if (currentTime >= timeToDelayEntrance) {

            // The enabled checks make this setup run once: after the first pass both movers are
            // enabled and are left alone.
            if (!myMovement.enabled) {
                this.myMovement.target = playerTransform;
                this.myMovement.timeToArriveAtDestination = this.cameraTimeToArriveAtDestination;
                this.myMovement.relativeDestination = new Vector3(this.destinationPlayerOffset, 0f, 0f);
                this.myMovement.moveX = true;
                this.myMovement.moveY = false;
                this.myMovement.enabled = true;
            }

            if (!cameraMovement.enabled) {
                this.cameraMovement.target = playerTransform;
                this.cameraMovement.timeToArriveAtDestination = this.cameraTimeToArriveAtDestination;
                this.cameraMovement.relativeDestination = new Vector3(this.cameraOffset, 0f, 0f);
                this.cameraMovement.moveX = true;
                this.cameraMovement.moveY = false;
                this.cameraMovement.enabled = true;
            }

            // The flag limits the run-off to a single call.
            if (!this.hasMadeBraumRunAway && this.currentTime >= (this.timeToDelayEntrance + 0.875f)){
                MakeBraumRunAway();
                this.hasMadeBraumRunAway = true;
            }

            // Ends at timeToDelayEntrance + timeToShakeCamera, and OnDisable then completes the
            // placement.
            if (this.currentTime >= (this.timeToDelayEntrance + this.timeToShakeCamera)) {
                this.enabled = false;
            }
        }
    }

    private void MakeBraumRunAway() {
        GameObject standBehindBraum = GameObject.FindGameObjectWithTag("standBehindBraum");
        if (standBehindBraum != null) {
            standBehindBraum.GetComponent<StayInPositionRelativeToTargetBehavior>().enabled = false;
            MoveToPositionRelativeToTargetBehavior movement = standBehindBraum.GetComponent<MoveToPositionRelativeToTargetBehavior>();
            // The off-screen target is 3.5 plus the aspect-ratio extra distance; for example, an
            // extra 0.5 gives 4.0.
            movement.relativeDestination.x = 3.5f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;
            movement.timeToArriveAtDestination = 2f;
            // Clearing earlier subscribers first leaves OnBraumOffScreen as the only arrival
            // handler.
            movement.ClearEvents();
            movement.OnArrival += OnBraumOffScreen;
            movement.enabled = true;
            
            tk2dSpriteAnimator animator = standBehindBraum.GetComponent<tk2dSpriteAnimator>();
            // The panic run starts from the current frame instead of restarting at frame 0, and
            // the collider is then disabled.
            animator.PlayFromFrame("stand_behind_braum_panic_run", animator.CurrentFrame);
            standBehindBraum.GetComponent<BoxCollider>().enabled = false;
        }
    }

    private void OnBraumOffScreen(GameObject sender) {
        sender.GetComponent<MoveToPositionRelativeToTargetBehavior>().OnArrival -= OnBraumOffScreen;
        // Re-enabling the stay behaviour at the same offset keeps the object pinned there after
        // the move ends.
        StayInPositionRelativeToTargetBehavior stayInPosition = sender.GetComponent<StayInPositionRelativeToTargetBehavior>();
        stayInPosition.relativeDestination.x = 3.5f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;
        stayInPosition.enabled = true;
    }
}
