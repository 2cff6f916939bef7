/*
 * Drives a two-way charge across the screen as a phase state machine that SoftPauseScript ticks
 * while the component is enabled. Phases 0 to 2 warn above Annie, then run her left until she is 2
 * units left of the camera's x. She is then given an alternate warning at the left edge,
 * AnnieChargingBehavior gets control back through ableToPerformCharge, and this component disables
 * itself. Re-enabled with Annie not right of the player, it starts at phase 3: warn, charge right
 * past the screen edge, crash with a camera shake and drop the molten shield. Phase 5 then waits
 * for the return walk and a stun timer before handing back. Movement in phases 1 and 4 waits until
 * canCharge is true, and this class only ever sets it to false.
 */
using UnityEngine;

public class AnnieChargeBehavior : MonoBehaviour
{
    /// <summary>
    /// Durations in seconds, compared against currentTime, which sums Time.deltaTime and is reset
    /// at every phase change.
    /// </summary>
    public float timeToWaitBeforeChargingLeft;
    public float timeToCrossScreenLeft;
    public float timeToWaitBeforeDisplayingWarning;
    public float timeToWaitBeforeChargingRight;
    public float timeToCrossScreenRight;
    public float timeToStayStunnedFor;

    /// <summary>
    /// Gates movement in phases 1 and 4; it is cleared whenever a charge animation starts, so Annie
    /// stays put until it becomes true again.
    /// </summary>
    public bool canCharge;

    private Transform myTransform;
    private Transform playerTransform;
    private Transform cameraTransform;
    private AnnieChargingBehavior charge;
    private AnnieMoveTowardsPlayerBehavior movement;
    private AnnieMoltenShieldBehavior shield;
    private GameObjectPool warningPool;

    /// <summary>
    /// Phase index 0 to 5; 0 to 2 is the left charge, 3 to 5 the right charge, crash and stun.
    /// </summary>
    private int currentPhase;

    private float currentTime;
    /// <summary>
    /// Zero means the speed has not been computed yet for the current charge.
    /// </summary>
    private float chargeLeftSpeed;
    private float chargeRightSpeed;

    /// <summary>
    /// Pooled warning object; phase 2 leaves it spawned, so the next phase 3 reuses it instead of
    /// spawning another.
    /// </summary>
    private GameObject warning;
    private bool hasArrivedBackFromStun;

    void Awake()
    {
        myTransform = transform;
        playerTransform = ChampionManager.instance.playerTransform;
        cameraTransform = Camera.main.transform;
        charge = GetComponent<AnnieChargingBehavior>();
        movement = GetComponent<AnnieMoveTowardsPlayerBehavior>();
        shield = GetComponent<AnnieMoltenShieldBehavior>();
        warningPool = PrefabManager.instance.ObjectPool("warning");
    }

    void OnEnable()
    {
        // Side check: Annie strictly right of the player starts the left charge at phase 0, and
        // any other case, equal x included, starts the right charge at phase 3.
        currentPhase = (myTransform.position.x > playerTransform.position.x) ? 0 : 3;

        currentTime = 0;
        // A warning left over from phase 2 is switched to its flashing animation and the start
        // siren is swapped for the end siren; since it is non-null, phase 3 will not spawn a new
        // one.
        if (currentPhase == 3 && warning != null)
        {
            tk2dSpriteAnimator warnAnimator = warning.GetComponent<tk2dSpriteAnimator>();
            warnAnimator.Play("warning_alt_flash");
            BPRSoundManager.instance.StopSound(Constants.instance.ANNIE_WARNING_SIREN_START_SOUND);
            BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_WARNING_SIREN_END_SOUND, 0.5f);
        }
        chargeLeftSpeed = 0;
        chargeRightSpeed = 0;
        // The move-towards-player behavior is turned off so it does not compete with the Translate
        // calls in the charge phases.
        movement.enabled = false;
        hasArrivedBackFromStun = false;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        currentTime += Time.deltaTime;

        switch (currentPhase)
        {
            case 0:
                // The null check makes the warning and its sound happen once per phase, on the
                // first tick.
                if (warning == null)
                {
                    MakeWarning(new Vector3(myTransform.position.x, myTransform.position.y + 0.35f, -5));
                    BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_PREPARES_TO_RUN_OFFSCREEN_SOUND, 0.25f);
                }
                if (currentTime >= timeToWaitBeforeChargingLeft)
                {
                    currentPhase++;
                    currentTime = 0;
                    warningPool.Unspawn(warning);
                    warning = null;
                    AnnieAnimationController.instance.PlayChargeAnimation();
                    canCharge = false;
                    BPRSoundManager.instance.StopSound(Constants.instance.ANNIE_PREPARES_TO_RUN_OFFSCREEN_SOUND);
                    BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_CHARGES_ACROSS_SCREEN_SOUND, 0.5f);
                }
                break;
            case 1:
                if (canCharge)
                {
                    if (chargeLeftSpeed == 0)
                        chargeLeftSpeed = -(myTransform.position.x - (cameraTransform.position.x - 2f)) / timeToCrossScreenLeft;

                    myTransform.Translate(chargeLeftSpeed * Time.deltaTime, 0, 0);

                    // The end test uses the same point as the speed, so the last frame can
                    // overshoot it by up to one frame's movement.
                    if (myTransform.position.x <= cameraTransform.position.x - 2)
                    {
                        currentPhase++;
                        currentTime = 0;
                        chargeLeftSpeed = 0;
                    }
                }
                break;
            case 2:
                if (warning == null)
                {
                    MakeWarning(new Vector3(cameraTransform.position.x - 0.5f, myTransform.position.y + 0.175f, -5), true);
                    BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_WARNING_SIREN_START_SOUND, 0.5f);
                }
                // Phase 2 completes in a single tick: the warning stays up, charging control is
                // handed back, and the phase is left at 2 because OnEnable recomputes it.
                charge.ableToPerformCharge = true;
                enabled = false;
                break;
            case 3:
                if (warning == null)
                {
                    MakeWarning(new Vector3(cameraTransform.position.x - 0.5f, myTransform.position.y + 0.175f, -5));
                }
                if (currentTime >= timeToWaitBeforeChargingRight)
                {
                    currentPhase++;
                    currentTime = 0;
                    warningPool.Unspawn(warning);
                    warning = null;
                    AnnieAnimationController.instance.PlayChargeAnimation();
                    canCharge = false;
                    BPRSoundManager.instance.StopSound(Constants.instance.ANNIE_WARNING_SIREN_END_SOUND);
                    BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_CHARGES_ACROSS_SCREEN_SOUND, 0.5f);
                }
                break;
            case 4:
                if (canCharge)
                {
                    if (chargeRightSpeed == 0)
                    {
                        // Speed targets 2 units right of the camera, e.g. Annie at -2.5, camera at
                        // 0, time 1.5 gives 4.5 / 1.5 = 3; the negative x scale flips her to face
                        // right.
                        chargeRightSpeed = ((cameraTransform.position.x + 2f) - myTransform.position.x) / timeToCrossScreenRight;
                        myTransform.localScale = new Vector3(-1, 1, 1);
                    }

                    myTransform.Translate(chargeRightSpeed * Time.deltaTime, 0, 0);

                    // The stop point is camera x + 1.5 + distanceToAdd rather than the +2 used for
                    // the speed, so the crash time is not exactly timeToCrossScreenRight.
                    if (myTransform.position.x >= cameraTransform.position.x + 1.5f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd)
                    {
                        currentPhase++;
                        currentTime = 0;
                        chargeLeftSpeed = 0;
                        myTransform.localScale = Vector3.one;
                        float intensity = 0.01f;
                        CameraManager.instance.ShakeCameras(0, false, true, false, 0, intensity, 0, 0.2f, intensity, false, false, false);
                        AnnieAnimationController.instance.PlayCrashAnimation();
                        // Enabling movement with isMovingFromMoltenShield starts the walk back
                        // that phase 5 waits on through movement.isMoving.
                        movement.isMovingFromMoltenShield = true;
                        movement.enabled = true;
                        shield.isOn = false;
                        BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_CRASHES_INTO_WALL_SOUND, 0.5f);
                        BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_DISORIENTED, 0.25f);
                    }
                }
                break;
            case 5:
                // Phase 5 has two stages: first wait until movement stops, then restart the timer
                // so the stun is counted from arrival, not from the crash.
                if (!hasArrivedBackFromStun)
                {
                    if (!movement.isMoving)
                    {
                        hasArrivedBackFromStun = true;
                        currentTime = 0;
                    }
                }
                else
                {
                    if (currentTime >= timeToStayStunnedFor)
                    {
                        // When the stun ends, the shield is restored and charging control is
                        // handed back as in phase 2.
                        shield.isOn = true;
                        AnnieAnimationController.instance.PlayRunningAnimation(true, true);
                        charge.ableToPerformCharge = true;
                        enabled = false;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Spawns a pooled warning at the given position that tracks Annie; alt picks the "warning_alt"
    /// clip over "warning", played from frame 0. The follow script is switched off during setup and
    /// re-enabled only once both the position and the target are set.
    /// </summary>
    private void MakeWarning(Vector3 position, bool alt = false)
    {
        warning = warningPool.Spawn(Vector3.zero, Quaternion.identity);
        FollowTargetScript f = warning.GetComponent<FollowTargetScript>();
        f.enabled = false;
        warning.transform.position = position;
        f.target = myTransform;
        f.enabled = true;

        tk2dSpriteAnimator anim = warning.GetComponent<tk2dSpriteAnimator>();
        anim.PlayFrom(string.Format("warning{0}", (alt) ? "_alt" : string.Empty), 0);
    }
}
