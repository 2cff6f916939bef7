/*
 * Runs a timed scripted chase in which the boss appears behind the player, the camera swings back
 * to show it, and then both return so normal running resumes. Enabling the component starts
 * everything: it sets the effects, locks the lane, freezes speed updates, places the boss and
 * registers SoftUpdate. SoftUpdate counts time since enabling and fires each stage once, using the
 * three bool flags. The camera's OnArrival event chains the later stages: CameraHasArrived unlocks
 * the return stage, and FinishSequence restores speed, lane, animations and the Braum object, then
 * schedules poro spawning.
 */
using UnityEngine;

public class BaronNashorChasePlayerIntoNewLevelBehavior : MonoBehaviour 
{
    public float timeToRoarFor;
    public float speedMultiplier;
    public float timeToSpeedBlitzUp;
    public float timeToDelayCameraMovement;
    public float timeToHaveNashorAppear;
    public float timeForCameraToArriveInMiddle;
    public float timeToStayInMiddle;
    public float timeToHaveNashorDisappear;
    public float timeForCameraToReturn;
    public float cameraReturnDelay;
    public float poroDelay;

    Transform player;
    Transform baronNashor;
    MoveToPositionRelativeToTargetBehavior nashorMovement;
    MoveToPositionRelativeToTargetBehavior cameraMovement;
    float currentTime;
    bool hasMovedCameraIn;
    bool hasSpedBlitzUp;
    bool cameraHasArrivedInMiddle;
    LevelTitleCardBehavior levelTitleCard;
    GameObject braum;

    void Awake()
    {
        player = ChampionManager.instance.playerTransform;
        baronNashor = this.transform;
        nashorMovement = GetComponent<MoveToPositionRelativeToTargetBehavior>();
        cameraMovement = Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
        levelTitleCard = GameObject.Find("levelTitleCard").GetComponent<LevelTitleCardBehavior>();
    }

    void OnEnable()
    {
        BPRSoundManager.instance.PlaySound(Constants.instance.BARON_ROAR_SOUND, 1f, null);

        // The shake lasts timeToRoarFor seconds, so the roar's visual effect matches the length
        // set in the inspector.
        CameraManager.instance.ShakeCameras(0f, false, true, false, 0f, 0.01f, 0f, timeToRoarFor, 0.01f, false, false, false);

        // The lane stays forced until FinishSequence sets it back to 0.
        ControlsManager.forcedLane = 3;
        SpeedManager.instance.shouldUpdate = false;
        // The flags and timer are reset on every enable, so the sequence can be replayed each time
        // the component is turned on.
        currentTime = 0;
        hasMovedCameraIn = false;
        hasSpedBlitzUp = false;
        cameraHasArrivedInMiddle = false;

        // Places the boss 1.2 units plus the aspect-ratio padding to the left of the player, at y
        // 0, so it starts just off the left edge of the view.
        baronNashor.position = new Vector3(player.position.x - 1.2f - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0, baronNashor.position.z);
        SpeedManager.instance.shouldUpdate = false;
        BaronNasherAnimationController.instance.PlayRunningAnimation(true, 1.5f);

        for (int i = 0; i < BackgroundManager.instance.backgroundChunks.Length; i++)
        {
            BackgroundManager.instance.backgroundChunks[i].enabled = true;
        }

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void SoftUpdate(GameObject dispatcher)
    {
        currentTime += Time.deltaTime;

        // The flag makes the speed boost happen once, on the first frame at or past
        // timeToSpeedBlitzUp; without it the speed would be multiplied again every frame.
        if (hasSpedBlitzUp == false && currentTime >= timeToSpeedBlitzUp)
        {
            hasSpedBlitzUp = true;
            SpeedManager.instance.currentSpeed *= speedMultiplier;
            PlayerAnimationController.instance.PlayRunningAnimation(false, 0, true, 2f);
            PlayerAnimationController.instance.PlayExpression(Enums.ExpressionType.Panic, Enums.ExpressionPriority.NashorChasing, 0f, false);

            // The extra sound plays only when the player object's name contains "blitz".
            if (player.name.Contains("blitz"))
            {
                BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_OVERDRIVE_SOUND, 1f, null);
            }
        }

        if (hasMovedCameraIn == false)
        {
            if (currentTime >= timeToDelayCameraMovement)
            {
                hasMovedCameraIn = true;

                // Moves the camera to 0.3 units left of the player, over
                // timeForCameraToArriveInMiddle seconds, so the boss behind the player comes into
                // view.
                cameraMovement.relativeDestination = new Vector3(-0.3f, 0, 0);
                cameraMovement.timeToArriveAtDestination = timeForCameraToArriveInMiddle;
                cameraMovement.target = player;
                // CameraHasArrived unsubscribes itself, so this handler fires only for this first
                // camera move.
                cameraMovement.OnArrival += CameraHasArrived;
                cameraMovement.enabled = true;

                if (GameManager.instance.isInfiniteMode == false)
                {
                    levelTitleCard.startDelay = 2.25f;
                    levelTitleCard.enabled = true;
                }

                // The Braum object is optional; when present, it stops holding its position and
                // switches to a panic run from its current frame, and FinishSequence undoes this.
                braum = GameObject.FindGameObjectWithTag("standBehindBraum");

                if (braum != null)
                {
                    braum.GetComponent<StayInPositionRelativeToTargetBehavior>().enabled = false;
                    tk2dSpriteAnimator sprite = braum.GetComponent<tk2dSpriteAnimator>();
                    sprite.PlayFromFrame("stand_behind_braum_panic_run", sprite.CurrentFrame);
                }
            }

        }
        else
        {
            if (cameraHasArrivedInMiddle)
            {
                // This fires only after the camera has actually arrived and the summed timeline
                // has elapsed. Example: with a delay of 1, an arrival time of 2 and a stay of 1.5,
                // it triggers at 4.5 s or later.
                if (currentTime >= timeToDelayCameraMovement + timeForCameraToArriveInMiddle + timeToStayInMiddle)
                {
                    //Nashor
                    nashorMovement.relativeDestination = new Vector3(-4f, 0f, 0);
                    nashorMovement.timeToArriveAtDestination = timeToHaveNashorDisappear;
                    nashorMovement.target = player;
                    // The boss moves to 4 units behind the player over timeToHaveNashorDisappear,
                    // while the camera returns to 0.9 ahead after cameraReturnDelay.
                    nashorMovement.enabled = true;

                    //Camera
                    cameraMovement.relativeDestination = new Vector3(0.9f, 0, 0);
                    cameraMovement.timeToArriveAtDestination = timeForCameraToReturn;
                    cameraMovement.target = player;
                    cameraMovement.delay = cameraReturnDelay;
                    cameraMovement.OnArrival += FinishSequence;
                    cameraMovement.enabled = true;
                    // Disabling removes SoftUpdate through OnDisable, so this stage cannot fire
                    // twice. The OnArrival subscription is separate from the enabled state, so
                    // FinishSequence is still called.
                    this.enabled = false;
                }
            }
        }
    }

    void CameraHasArrived(GameObject e)
    {
        cameraMovement.OnArrival -= CameraHasArrived;
        cameraHasArrivedInMiddle = true;
    }

    void FinishSequence(GameObject e)
    {
        // Unsubscribing first keeps later uses of the shared camera movement from calling this
        // handler again.
        cameraMovement.OnArrival -= FinishSequence;

        // Resetting to the unaltered speed undoes the speedMultiplier applied in SoftUpdate.
        SpeedManager.instance.currentSpeed = SpeedManager.instance.currentUnalteredSpeed;
        SpeedManager.instance.shouldUpdate = true;
        PlayerAnimationController.instance.PlayExpression(Enums.ExpressionType.Normal, Enums.ExpressionPriority.None, 0f, false);
        PlayerAnimationController.instance.PlayRunningAnimation(false, -1, true, 1f);
        BaronNasherAnimationController.instance.PlayRunningAnimation(true, 1f);

        // Puts the boss at the same 4-unit offset its movement was heading toward, keeping its
        // current y and z.
        baronNashor.position = new Vector3(player.position.x - 4, baronNashor.position.y, baronNashor.position.z);

        if (braum != null)
        {
            braum.GetComponent<StayInPositionRelativeToTargetBehavior>().enabled = true;
            tk2dSpriteAnimator sprite = braum.GetComponent<tk2dSpriteAnimator>();
            sprite.PlayFromFrame("stand_behind_braum_idle", sprite.CurrentFrame);
        }

        braum = null;
		
		BossDefeatEffectManager.instance.hasStartedNewLevel = true;
        ControlsManager.forcedLane = 0;
        // Invoke is not stopped by the component being disabled, so poros spawn poroDelay seconds
        // after the camera returns.
        Invoke("SpawnPoros", poroDelay);
    }

    void SpawnPoros()
    {
        BackgroundManager.instance.SpawnNewPoros();
    }
}
