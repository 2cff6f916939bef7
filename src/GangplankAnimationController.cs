/*
 * Drives a sprite boss built from separate parts: body, head, legs, two arms, a rope, and a burst
 * effect on the front arm. It chooses which tk2d clips play on each part and which parts are
 * visible. Public Play methods start a state only when that state is not already playing. They
 * then chain follow-up clips through AnimationCompleted handlers, and each handler unsubscribes
 * itself before acting. SoftUpdate is registered with SoftPauseScript while the object is enabled.
 * On each late soft tick it positions the parts per animation frame, moves the whole object along
 * the entrance path, keeps the run layers in phase and times out blinking. The shadow, lane, punch
 * and toss components are reconfigured as the states change, and GangplankBossManager health
 * decides the defeat path.
 */
using UnityEngine;

public class GangplankAnimationController : BossAnimationController
{
    /// <summary>
    /// Set in Awake, so the static accessor returns the most recently awoken instance.
    /// </summary>
    static GangplankAnimationController mInstance;
    
    public static GangplankAnimationController instance
    {
        get
        {
            return mInstance;
        }
    }

    /// <summary>
    /// Set by PauseAllAnimations and ResumeAllAnimations and cleared on enable; only the body
    /// animator is actually paused.
    /// </summary>
    public bool isPaused = false;
    /// <summary>
    /// True while the body blink component is on; SoftUpdate counts currentBlinkTime down and
    /// switches blinking off when it reaches zero.
    /// </summary>
    public bool isBlinking = false;

    private Transform myTransform;
    private Transform playerTransform;
    private Transform cameraTransform;
    private Transform bodyTransform;
    private Transform headTransform;
    private Transform frontArmTransform;
    private Transform backArmTransform;
    private Transform ropeTransform;
    private MeshRenderer bodyMesh;
    private MeshRenderer headMesh;
    private MeshRenderer legsMesh;
    private MeshRenderer frontArmMesh;
    private MeshRenderer backArmMesh;
    private MeshRenderer parrleyBurstMesh;
    private MeshRenderer ropeMesh;
    private MeshRenderer shadowMesh;
    private tk2dSprite bodySprite;
    private tk2dSpriteAnimator bodyAnimator;
    private tk2dSpriteAnimator headAnimator;
    private tk2dSpriteAnimator legsAnimator;
    private tk2dSpriteAnimator frontArmAnimator;
    private tk2dSpriteAnimator backArmAnimator;
    private tk2dSpriteAnimator ropeAnimator;
    private tk2dSpriteAnimator parrleyBurstAnimator;
    private BlinkBehavior bodyBlink;

    /// <summary>
    /// Game speed seen on the previous SoftUpdate; starting at 0 makes the first tick call
    /// UpdateFPS whenever the current speed is nonzero.
    /// </summary>
    private float lastGameSpeed = 0;
    /// <summary>
    /// Remaining blink time in seconds of scaled time, since it is reduced by Time.deltaTime.
    /// </summary>
    private float currentBlinkTime = 0;
    private GangplankTossedBodyMovementBehavior tossedMovement;
    private GangplankPunchedBodyMovementBehavior punchedMovement;
    private GangplankMoveTowardsPlayerBehavior movement;
    private MoveToLaneBehavior moveToLane;
    private ShadowBehavior shadow;
    /// <summary>
    /// Shadow baseY read in Awake; it is restored whenever the boss returns to running or recovers
    /// from a punch.
    /// </summary>
    float originalShadowY;

    /// <summary>
    /// Local positions of the head and arms captured in Awake; SoftUpdate puts those parts back
    /// here on every tick whose frame has no per-frame offset.
    /// </summary>
    private Vector3 startingHeadPosition;
    private Vector3 startingFrontArmPosition;
    private Vector3 startingBackArmPosition;

    private GameObjectPool parrleyPool;

    /// <summary>
    /// World y of lane index 3, the height the entrance fall ends on.
    /// </summary>
    private float lane3Y;

    /// <summary>
    /// Caches every part by child name under "sprites", so these names must match the prefab
    /// hierarchy; otherwise Find returns null and the following GetComponent call throws.
    /// </summary>
    void Awake()
    {
        mInstance = this;

        myTransform = transform;
        playerTransform = ChampionManager.instance.playerTransform;
        cameraTransform = Camera.main.transform;
        Transform mySprites = myTransform.Find("sprites");
        bodyTransform = mySprites.Find("body");
        bodyMesh = bodyTransform.GetComponent<MeshRenderer>();
        bodySprite = bodyTransform.GetComponent<tk2dSprite>();
        bodyAnimator = bodyTransform.GetComponent<tk2dSpriteAnimator>();
        bodyBlink = bodyTransform.GetComponent<BlinkBehavior>();
        headTransform = mySprites.Find("head");
        headMesh = headTransform.GetComponent<MeshRenderer>();
        headAnimator = headTransform.GetComponent<tk2dSpriteAnimator>();
        Transform legsTransform = mySprites.Find("legs");
        legsMesh = legsTransform.GetComponent<MeshRenderer>();
        legsAnimator = legsTransform.GetComponent<tk2dSpriteAnimator>();
        frontArmTransform = mySprites.Find("front arm");
        frontArmMesh = frontArmTransform.GetComponent<MeshRenderer>();
        frontArmAnimator = frontArmTransform.GetComponent<tk2dSpriteAnimator>();
        backArmTransform = mySprites.Find("back arm");
        backArmMesh = backArmTransform.GetComponent<MeshRenderer>();
        backArmAnimator = backArmTransform.GetComponent<tk2dSpriteAnimator>();
        ropeTransform = mySprites.Find("rope");
        ropeMesh = ropeTransform.GetComponent<MeshRenderer>();
        ropeAnimator = ropeTransform.GetComponent<tk2dSpriteAnimator>();
        Transform parrleyTransform = frontArmTransform.Find("parrley burst");
        parrleyBurstMesh = parrleyTransform.GetComponent<MeshRenderer>();
        parrleyBurstAnimator = parrleyTransform.GetComponent<tk2dSpriteAnimator>();
        // The punched and tossed components are null-checked wherever they are used, while
        // movement and moveToLane are used directly and must be present.
        tossedMovement = GetComponent<GangplankTossedBodyMovementBehavior>();
        punchedMovement = GetComponent<GangplankPunchedBodyMovementBehavior>();
        movement = GetComponent<GangplankMoveTowardsPlayerBehavior>();
        moveToLane = GetComponent<MoveToLaneBehavior>();
        // originalShadowY comes from the shadow child of the "gangplank" pool prefab, not from
        // this instance's shadow, so it is the prefab's authored local y.
        GameObjectPool bodyPool = PrefabManager.instance.ObjectPool("gangplank");
        Transform shadowTransform = bodyPool.GetPrefab().transform.FindChildRecursive("shadow");
        originalShadowY = shadowTransform.transform.localPosition.y;
        shadow = GetComponent<ShadowBehavior>();
        shadow.followParent = true;
        shadow.followBlitz = false;
        shadow.baseY = originalShadowY;
        shadow.enabled = true;
        // This instance's own shadow mesh, which SetVisible switches on and off with the body
        // parts.
        shadowMesh = transform.FindChildRecursive("shadow").GetComponent<MeshRenderer>();

        lastGameSpeed = 0;

        startingHeadPosition = headTransform.localPosition;
        startingFrontArmPosition = frontArmTransform.localPosition;
        startingBackArmPosition = backArmTransform.localPosition;

        parrleyPool = PrefabManager.instance.ObjectPool("parrley");

        // Needs LaneManager to hold at least four lanes, since index 3 is the fourth.
        lane3Y = LaneManager.instance.lanes[3].transform.position.y;

    }

    /// <summary>
    /// Each enable clears the pause flag, resets the body tint and restarts the intro. An object
    /// whose name contains "Nasher" goes straight into running, forced past the run check; any
    /// other object plays the rope entrance. SoftUpdate is then registered for late soft ticks.
    /// </summary>
    void OnEnable()
    {
        isPaused = false;
        SetColor(Color.white);
        if ((myTransform.name as string).Contains("Nasher"))
        {
            PlayRunningAnimation(true);
        }
        else
        {
            PlayEntranceAnimation();
        }
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void OnDisable()
    {
        // A new delegate for the same instance method compares equal to the one registered in
        // OnEnable, so this removes that handler.
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    /// <summary>
    /// Per-tick layout pass. The eight locals start at the neutral pose: body at local 0,0, head
    /// and arms at their Awake positions. Each branch overwrites only what its clip needs, so after
    /// the if-chain every part gets an explicit local x and y while keeping its z.
    /// </summary>
    void SoftUpdate(GameObject dispatcher)
    {
        // UpdateFPS is called only when SpeedManager's speed differs from the previous tick.
        if (SpeedManager.instance.currentSpeed != lastGameSpeed)
        {
            UpdateFPS();
        }
        lastGameSpeed = SpeedManager.instance.currentSpeed;

        float adjustBodyPositionX1 = 0f;
        float adjustBodyPositionY1 = 0f;
        float adjustBodyPositionX2 = startingHeadPosition.x;
        float adjustBodyPositionY2 = startingHeadPosition.y;
        float adjustBodyPositionX3 = startingFrontArmPosition.x;
        float adjustBodyPositionY3 = startingFrontArmPosition.y;
        float adjustBodyPositionX4 = startingBackArmPosition.x;
        float adjustBodyPositionY4 = startingBackArmPosition.y;

        // Branches are tested in order against substrings of the body clip name; the three
        // entrance branches move the whole object relative to the camera instead of offsetting
        // parts.
        if (bodyAnimator.CurrentClip.name.Contains("entrance_body_swing"))
        {
            float xPos = 0f;
            // One x offset from the camera per swing frame; a frame outside 0–5 leaves xPos at 0,
            // which puts the boss at the camera's x.
            switch(bodyAnimator.CurrentFrame)
            {
                case 0:
                    xPos = -1.425f;
                    break;
                case 1:
                    xPos = -1.3375f;
                    break;
                case 2:
                    xPos = -0.8875f;
                    break;
                case 3:
                    xPos = -0.1875f;
                    break;
                case 4:
                    xPos = 0.35f;
                    break;
                case 5:
                    xPos = 0.5625f;
                    break;

            }
            // y here is a fixed world 1.05, unlike the two later entrance branches, which add the
            // camera's y.
            myTransform.position = new Vector3(cameraTransform.position.x + xPos, 1.05f, -1f);
        }
        else if (bodyAnimator.CurrentClip.name.Contains("entrance_body_fall"))
        {
            // CurrentFrame/5 maps frames 0–5 onto 0–1, so frame 2 gives an x offset of 0.7 + 0.125
            // × 0.4 = 0.75. The rope is pinned at a fixed local position under the boss.
            float xPos = Mathf.Lerp(0.7f, 0.825f, bodyAnimator.CurrentFrame / 5f);
            float yPos = 0.55f;
            float ropeXPos = -0.57f;
            float ropeYPos = 0.65f;
            myTransform.position = new Vector3(cameraTransform.position.x + xPos, cameraTransform.position.y + yPos, -1f);
            ropeTransform.localPosition = new Vector3(ropeXPos, ropeYPos, 0);
        }
        else if (bodyAnimator.CurrentClip.name.Contains("entrance_body_end_fall"))
        {
            // x continues from 0.825 to 0.9 over frames 0–5. y uses frame/4, so it reaches lane3Y
            // by frame 4, because Mathf.Lerp clamps t at 1. Frame 2 gives x = 0.855 and y halfway
            // between 0.55 and lane3Y.
            float xPos = Mathf.Lerp(0.825f, 0.9f, bodyAnimator.CurrentFrame / 5f);
            float yPos;
            float ropeXPos = 0f;
            float ropeYPos = 0f;

            // Frames other than 0–2 leave the rope at local 0,0.
            switch(bodyAnimator.CurrentFrame)
            {
                case 0:
                    ropeXPos = -0.57f;
                    ropeYPos = 0.65f;
                    break;
                case 1:
                    ropeXPos = -0.57f;
                    ropeYPos = 0.65f;
                    break;
                case 2:
                    ropeXPos = -0.57f;
                    ropeYPos = 0.65f;
                    break;
                
            }

            yPos = Mathf.Lerp(0.55f, lane3Y, bodyAnimator.CurrentFrame / 4f);
            myTransform.position = new Vector3(cameraTransform.position.x + xPos, cameraTransform.position.y + yPos, -1f);
            ropeTransform.localPosition = new Vector3(ropeXPos, ropeYPos, 0);
            // The shadow baseY slides over frames 0–5 from the −0.45 set in PlayEntranceAnimation
            // to originalShadowY.
            shadow.baseY = Mathf.Lerp(-0.45f, originalShadowY, bodyAnimator.CurrentFrame / 5f);
        }
        else if (bodyAnimator.CurrentClip.name.Contains("cannon_barrage"))
        {
            // The offsets are chosen by the legs animator's frame, not the body's; a legs frame
            // outside 0–8 leaves the body at local 0,0.
            switch(legsAnimator.CurrentFrame)
            {
                case 0:
                    adjustBodyPositionX1 = 3.874302E-06f;
                    adjustBodyPositionY1 = 0.006254658f;
                    break;
                case 1:
                    adjustBodyPositionX1 = 3.576279E-06f;
                    adjustBodyPositionY1 = -0.0312515f;
                    break;
                case 2:
                    adjustBodyPositionX1 = 3.159046E-06f;
                    adjustBodyPositionY1 = 0.01250891f;
                    break;
                case 3:
                    adjustBodyPositionX1 = -1.102686E-05f;
                    adjustBodyPositionY1 = 0.01875451f;
                    break;
                case 4:
                    adjustBodyPositionX1 = 6.556511E-07f;
                    adjustBodyPositionY1 = 0.006250903f;
                    break;
                case 5:
                    adjustBodyPositionX1 = 9.834766E-06f;
                    adjustBodyPositionY1 = -0.03124548f;
                    break;
                case 6:
                    adjustBodyPositionX1 = -7.212162E-06f;
                    adjustBodyPositionY1 = 0.01249634f;
                    break;
                case 7:
                    adjustBodyPositionX1 = 5.364418E-06f;
                    adjustBodyPositionY1 = 0.03124378f;
                    break;
                case 8:
                    adjustBodyPositionX1 = 9.596348E-06f;
                    adjustBodyPositionY1 = 0.02499615f;
                    break;
                default:
                    break;
            }
        }
        else if (bodyAnimator.CurrentClip.name.Contains("run"))
        {
            // Each tick restarts the legs and front arm at the body's clip time so the three run
            // layers stay in phase. A layer not on a run clip, such as a front arm in a parrley
            // clip, is left alone.
            if (legsAnimator.CurrentClip != null && legsAnimator.CurrentClip.name.Contains("run"))
            {
                legsAnimator.PlayFrom("run_legs", bodyAnimator.ClipTimeSeconds);
            }
            if (frontArmAnimator.CurrentClip != null && frontArmAnimator.CurrentClip.name.Contains("run"))
            {
                frontArmAnimator.PlayFrom("run_front_arm", bodyAnimator.ClipTimeSeconds);
            }
            // Per-frame local positions for the head (X2,Y2), front arm (X3,Y3) and back arm
            // (X4,Y4); frame 0 and frames past 8 keep the Awake positions.
            switch(bodyAnimator.CurrentFrame)
            {
                case 0:
                    break;
                case 1:
                    
                    adjustBodyPositionX2 = 0.0562498f;
                    adjustBodyPositionY2 = 0.24374f;
                    adjustBodyPositionX3 = -0.0687446f;
                    adjustBodyPositionY3 = 0.1874975f;
                    adjustBodyPositionX4 = 0.09375454f;
                    adjustBodyPositionY4 = 0.2124983f;
                    break;
                case 2:
                    
                    adjustBodyPositionX2 = 0.05624616f;
                    adjustBodyPositionY2 = 0.2812343f;
                    adjustBodyPositionX3 = -0.06874478f;
                    adjustBodyPositionY3 = 0.250006f;
                    adjustBodyPositionX4 = 0.09375401f;
                    adjustBodyPositionY4 = 0.256248f;
                    break;
                case 3:
                    
                    adjustBodyPositionX2 = 0.05624557f;
                    adjustBodyPositionY2 = 0.2937677f;
                    adjustBodyPositionX3 = -0.06875235f;
                    adjustBodyPositionY3 = 0.25625f;
                    adjustBodyPositionX4 = 0.09375401f;
                    adjustBodyPositionY4 = 0.2631267f;
                    break;
                case 4:
                    
                    adjustBodyPositionX2 = 0.05624557f;
                    adjustBodyPositionY2 = 0.281259f;
                    adjustBodyPositionX3 = -0.06875664f;
                    adjustBodyPositionY3 = 0.2500048f;
                    adjustBodyPositionX4 = 0.09375077f;
                    adjustBodyPositionY4 = 0.2500009f;
                    break;
                case 5:
                    
                    adjustBodyPositionX2 = 0.05625767f;
                    adjustBodyPositionY2 = 0.2437494f;
                    adjustBodyPositionX3 = -0.068748f;
                    adjustBodyPositionY3 = 0.1875032f;
                    adjustBodyPositionX4 = 0.09375791f;
                    adjustBodyPositionY4 = 0.1999998f;
                    break;
                case 6:
                    
                    adjustBodyPositionX2 = 0.05624741f;
                    adjustBodyPositionY2 = 0.2812683f;
                    adjustBodyPositionX3 = -0.06875271f;
                    adjustBodyPositionY3 = 0.2500044f;
                    adjustBodyPositionX4 = 0.09374806f;
                    adjustBodyPositionY4 = 0.2562513f;
                    break;
                case 7:
                    
                    adjustBodyPositionX2 = 0.05621088f;
                    adjustBodyPositionY2 = 0.30625f;
                    adjustBodyPositionX3 = -0.06875831f;
                    adjustBodyPositionY3 = 0.268755f;
                    adjustBodyPositionX4 = 0.09374925f;
                    adjustBodyPositionY4 = 0.2750081f;
                    break;
                case 8:
                    
                    adjustBodyPositionX2 = 0.05623507f;
                    adjustBodyPositionY2 = 0.2999713f;
                    adjustBodyPositionX3 = -0.06875724f;
                    adjustBodyPositionY3 = 0.2625101f;
                    adjustBodyPositionX4 = 0.09375455f;
                    adjustBodyPositionY4 = 0.2687505f;
                    break;
                default:
                    break;
            }
        }

        // Written on every tick, so any local x or y set elsewhere on these four parts is replaced
        // here.
        bodyTransform.localPosition = new Vector3(adjustBodyPositionX1,
                                                  adjustBodyPositionY1,
                                                  bodyTransform.localPosition.z);
        headTransform.localPosition = new Vector3(adjustBodyPositionX2,
                                                  adjustBodyPositionY2,
                                                  headTransform.localPosition.z);
        frontArmTransform.localPosition = new Vector3(adjustBodyPositionX3,
                                                      adjustBodyPositionY3,
                                                      frontArmTransform.localPosition.z);
        backArmTransform.localPosition = new Vector3(adjustBodyPositionX4,
                                                     adjustBodyPositionY4,
                                                     backArmTransform.localPosition.z);
        // The countdown uses scaled deltaTime, so a slowed Time.timeScale, as during the defeat
        // punch, stretches the blink in real time.
        if (isBlinking)
        {
            currentBlinkTime -= Time.deltaTime;
            if (currentBlinkTime <= 0)
            {
                SetBlinkEnabled(false);
            }
        }
    }
    protected override void UpdateFPS(float desiredFPS = 20f)
    {
    }

    /// <summary>
    /// Starts the rope entrance with only the body mesh shown, and OnBodySwingAnimationComplete
    /// continues the chain. Z adjustment from y stays off until the fall ends. The shadow stops
    /// following the parent and sits at baseY −0.45.
    /// </summary>
    public override void PlayEntranceAnimation()
    {
        bodyMesh.enabled = true;
        headMesh.enabled = false;
        legsMesh.enabled = false;
        frontArmMesh.enabled = false;
        backArmMesh.enabled = false;
        ropeMesh.enabled = false;
        bodyAnimator.Play("entrance_body_swing");
        bodyAnimator.AnimationCompleted += OnBodySwingAnimationComplete;
        GetComponent<AdjustZPositionBasedOnYPosition>().enabled = false;

        shadow.followParent = false;
        shadow.followBlitz = false;
        shadow.baseY = -0.45f;

        // Hack for ultra wide screen resolutions
        myTransform.Translate(GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0, 0);
    }
    /// <summary>
    /// At the end of the swing, this sets lane 3 on MoveToLaneBehavior and toggles the component
    /// off and on, so its OnDisable and OnEnable run with the new lane. It then plays the fall on
    /// the body and the rope clip alongside it.
    /// </summary>
    void OnBodySwingAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        bodyAnimator.AnimationCompleted -= OnBodySwingAnimationComplete;
        if (clip.name == "entrance_body_swing")
        {
            MoveToLaneBehavior moveToLane = GetComponent<MoveToLaneBehavior>();
            moveToLane.currentLane = 3;
            moveToLane.enabled = false;
            moveToLane.enabled = true;
            bodyAnimator.Play("entrance_body_fall");
            bodyAnimator.AnimationCompleted += OnBodyFallAnimationComplete;
            ropeMesh.enabled = true;
            ropeAnimator.Play("entrance_rope");
            ropeAnimator.AnimationCompleted += OnRopeSwingAnimationComplete;
        }
    }
    /// <summary>
    /// The end of the fall chains into the end-fall clip, whose SoftUpdate branch brings the boss
    /// down to lane3Y.
    /// </summary>
    void OnBodyFallAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        bodyAnimator.AnimationCompleted -= OnBodyFallAnimationComplete;
        if (clip.name == "entrance_body_fall")
        {
            bodyAnimator.Play("entrance_body_end_fall");
            bodyAnimator.AnimationCompleted += OnBodyEndFallAnimationComplete;
        }
    }
    /// <summary>
    /// When the entrance finishes, this restores z ordering by y, switches to running and enables
    /// the title card behaviour on the object named "bossTitleCard". GameObject.Find returns null
    /// when no active object has that name, and the GetComponent call would then throw.
    /// </summary>
    void OnBodyEndFallAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        bodyAnimator.AnimationCompleted -= OnBodyEndFallAnimationComplete;
        if (clip.name == "entrance_body_end_fall")
        {
            GetComponent<AdjustZPositionBasedOnYPosition>().enabled = true;
            PlayRunningAnimation(false);
            GameObject.Find("bossTitleCard").GetComponent<GangplankTitleCardBehavior>().enabled = true;
        }
    }
    /// <summary>
    /// Hides the rope once its own clip ends, independently of the body chain.
    /// </summary>
    void OnRopeSwingAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        ropeAnimator.AnimationCompleted -= OnRopeSwingAnimationComplete;
        if (clip.name == "entrance_rope")
        {
            ropeMesh.enabled = false;
        }
    }

    /// <summary>
    /// Switches every layer to its run clip unless the body already plays a run clip; overrideCheck
    /// forces the switch anyway. If the legs are already on run_legs, all layers start from the
    /// legs' current time, otherwise from 0, so re-entering the run does not snap the cycle back.
    /// </summary>
    public void PlayRunningAnimation(bool overrideCheck = false)
    {
        if (overrideCheck ||
            bodyAnimator.CurrentClip == null
            || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("run")))
        {
            float startingTime = legsAnimator.CurrentClip != null &&
                legsAnimator.CurrentClip.name == "run_legs" ? legsAnimator.ClipTimeSeconds : 0;
            bodyMesh.enabled = true;
            headMesh.enabled = true;
            legsMesh.enabled = true;
            frontArmMesh.enabled = true;
            backArmMesh.enabled = true;
            bodyAnimator.PlayFrom("run_body", startingTime);
            headAnimator.PlayFrom("run_head", startingTime);
            legsAnimator.PlayFrom("run_legs", startingTime);
            frontArmAnimator.PlayFrom("run_front_arm", startingTime);
            // A back arm still in its cannon barrage clip keeps playing;
            // OnCannonBarrageBackArmAnimationComplete returns it to the run clip afterwards.
            if (backArmAnimator.CurrentClip == null || (backArmAnimator.CurrentClip != null &&
                !backArmAnimator.CurrentClip.name.Contains("cannon_barrage")))
            {
                backArmAnimator.PlayFrom("run_back_arm", startingTime);
            }
            // isJumping is not declared here, so it comes from BossAnimationController.
            isJumping = false;
            if (punchedMovement != null)
            {
                punchedMovement.enabled = false;
            }

            // Restores the normal shadow, which follows the boss at its authored height.
            shadow.followParent = true;
            shadow.followBlitz = false;
            shadow.baseY = originalShadowY;
        }
        UpdateFPS();
    }

    /// <summary>
    /// Starts the charge pose on the head and front arm from frame 0 unless the front arm is
    /// already charging. The body, legs and back arm keep their current clips.
    /// </summary>
    public void PlayChargeParrleyAnimation()
    {
        if (frontArmAnimator.CurrentClip == null
            || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("charge_parrley")))
        {
            int frameToStartAt = 0;
            headAnimator.PlayFromFrame("parrley_head", frameToStartAt);
            frontArmAnimator.PlayFromFrame("charge_parrley_front_arm", frameToStartAt);
            isJumping = false;
            if (punchedMovement != null)
            {
                punchedMovement.enabled = false;
            }
        }
        UpdateFPS();
    }

    /// <summary>
    /// Fires unless the front arm is already in the fire clip. The front arm goes back to charging
    /// when the fire clip ends, so repeated calls cycle charge, fire, charge. The burst starts only
    /// while its mesh is hidden, so a burst in progress is neither restarted nor subscribed twice.
    /// </summary>
    public void PlayFireParrleyAnimation()
    {
        if (frontArmAnimator.CurrentClip == null
            || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("fire_parrley")))
        {
            isJumping = false;
            frontArmAnimator.Play("fire_parrley_front_arm");
            frontArmAnimator.AnimationCompleted += OnFrontArmFiringAnimationComplete;
            if (!parrleyBurstMesh.enabled)
            {
                parrleyBurstMesh.enabled = true;
                parrleyBurstAnimator.Play("parrley_shoot_1");
                parrleyBurstAnimator.AnimationCompleted += OnParrleyShootAnimationComplete;
            }
            if (punchedMovement != null)
            {
                punchedMovement.enabled = false;
            }
        }
        UpdateFPS();
    }

    /// <summary>
    /// Runs after each burst clip; the clip index is the last character of its name. Only
    /// parrley_shoot_1 and parrley_shoot_2 are played on this private animator, so the parse yields
    /// 1 or 2. Clip 1 spawns the projectile and plays clip 2 while staying subscribed, and clip 2
    /// unsubscribes and hides the burst. While the boss manager reports a hit, the handler only
    /// unsubscribes.
    /// </summary>
    void OnParrleyShootAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        if (!GangplankBossManager.instance.isBeingHit)
        {
            int index = int.Parse(clip.name.Substring(clip.name.Length - 1));
            switch(index)
            {
                case 1:
                    parrleyBurstAnimator.Play("parrley_shoot_2");
                    // The projectile spawns at the boss with its rotation cleared and is nudged
                    // 0.5 toward the player's side and 0.31 up. Its speed sign comes from the same
                    // left/right comparison, and the component is toggled off and on around the
                    // change so its OnDisable and OnEnable run again.
                    GameObject flower = parrleyPool.Spawn(myTransform.position);
                    flower.transform.eulerAngles = Vector3.zero;
                    flower.transform.Translate(0.5f * (myTransform.position.x < playerTransform.position.x ? 1 : -1), 0.31f, 0);
                    MissileMovementBehavior flowerMovement = flower.GetComponent<MissileMovementBehavior>();
                    flowerMovement.enabled = false;
                    flowerMovement.speed = Mathf.Abs(flowerMovement.speed) * (myTransform.position.x < playerTransform.position.x ? -1 : 1);
                    flowerMovement.enabled = true;
                    BPRSoundManager.instance.PlaySound(Constants.instance.GANGPLANK_PARRLEY_IMPACT_SOUND, 1.5f);
                    break;
                case 2:
                    parrleyBurstAnimator.AnimationCompleted -= OnParrleyShootAnimationComplete;
                    parrleyBurstMesh.enabled = false;
                    break;
                default:
                    break;
            }
        }
        else
        {
            parrleyBurstAnimator.AnimationCompleted -= OnParrleyShootAnimationComplete;
        }
    }

    /// <summary>
    /// Unsubscribes only when the fire clip is the one that finished, so completions of other
    /// front-arm clips leave the handler attached.
    /// </summary>
    void OnFrontArmFiringAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        if (clip.name == "fire_parrley_front_arm")
        {
            frontArmAnimator.AnimationCompleted -= OnFrontArmFiringAnimationComplete;
            PlayChargeParrleyAnimation();
        }
    }

    /// <summary>
    /// Starts a barrage unless the body already plays one. If the front arm is in any parrley clip,
    /// only the back arm plays the barrage and the parrley continues. Otherwise the body clip takes
    /// over, with the head and both arms hidden and the legs shown. SoftUpdate then offsets the
    /// body per legs frame.
    /// </summary>
    public void PlayCannonBarrageAnimation()
    {
        if (bodyAnimator.CurrentClip == null
            || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("cannon_barrage")))
        {
            int frameToStartAt = 0;
            if (frontArmAnimator.CurrentClip == null
                || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("parrley")))
            {
                bodyMesh.enabled = true;
                headMesh.enabled = false;
                legsMesh.enabled = true;
                frontArmMesh.enabled = false;
                backArmMesh.enabled = false;
                bodyAnimator.PlayFromFrame("cannon_barrage_body", frameToStartAt);
                bodyAnimator.AnimationCompleted += OnCannonBarrageAnimationComplete;
            }
            else
            {
                backArmAnimator.PlayFromFrame("cannon_barrage_back_arm", frameToStartAt);
                backArmAnimator.AnimationCompleted += OnCannonBarrageBackArmAnimationComplete;
            }
            isJumping = false;
            if (punchedMovement != null)
            {
                punchedMovement.enabled = false;
            }
        }
        UpdateFPS();
    }

    /// <summary>
    /// The end of the full-body barrage returns to running.
    /// </summary>
    void OnCannonBarrageAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        bodyAnimator.AnimationCompleted -= OnCannonBarrageAnimationComplete;
        if (clip.name == "cannon_barrage_body")
        {
            PlayRunningAnimation(false);
        }
    }

    /// <summary>
    /// The end of the back-arm barrage rejoins the run cycle at the body's current clip time.
    /// </summary>
    void OnCannonBarrageBackArmAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        backArmAnimator.AnimationCompleted -= OnCannonBarrageBackArmAnimationComplete;
        if (clip.name == "cannon_barrage_back_arm")
        {
            backArmAnimator.PlayFrom("run_back_arm", bodyAnimator.ClipTimeSeconds);
        }
    }

    /// <summary>
    /// The jump runs in three body clips: prep, jump_body, then jump_body_end. isJumping is true
    /// only while jump_body plays.
    /// </summary>
    public override void PlayJumpingAnimation()
    {
        if (bodyAnimator.CurrentClip == null
            || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("jump")))
        {
            bodyMesh.enabled = true;
            headMesh.enabled = false;
            legsMesh.enabled = false;
            frontArmMesh.enabled = false;
            backArmMesh.enabled = false;
            bodyAnimator.PlayFromFrame("jump_body_prep", 0);
            bodyAnimator.AnimationCompleted += OnJumpPrepAnimationCompleted;
            isJumping = false;
        }
        UpdateFPS();
    }

    void OnJumpPrepAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        bodyAnimator.AnimationCompleted -= OnJumpPrepAnimationCompleted;
        if ((clip.name as string).Contains("jump_body_prep"))
        {
            bodyAnimator.Play("jump_body");
            bodyAnimator.AnimationCompleted += OnJumpMainAnimationCompleted;
            isJumping = true;
        }
    }

    void OnJumpMainAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        bodyAnimator.AnimationCompleted -= OnJumpMainAnimationCompleted;
        if (clip.name == "jump_body")
        {
            bodyAnimator.Play("jump_body_end");
            bodyAnimator.AnimationCompleted += OnJumpEndAnimationCompleted;
            isJumping = false;
        }
    }

    void OnJumpEndAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        bodyAnimator.AnimationCompleted -= OnJumpEndAnimationCompleted;
        if ((clip.name as string).Contains("jump_body_end"))
        {
            // Besides returning to running and requesting the next action, clearing isBeingHit
            // here lets the parrley burst handler spawn projectiles again.
            PlayRunningAnimation(false);
            GangplankBossManager.instance.SetNewAction();
            GangplankBossManager.instance.isBeingHit = false;
        }
    }

    /// <summary>
    /// Grabbed, pulled and tossed each show only the body mesh and play one clip with no follow-up
    /// chained here, so leaving these states takes another Play call. Grabbed also hides the
    /// parrley burst.
    /// </summary>
    public override void PlayGrabbedAnimation()
    {
        if (bodyAnimator.CurrentClip == null
            || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("grabbed")))
        {
            bodyMesh.enabled = true;
            headMesh.enabled = false;
            legsMesh.enabled = false;
            frontArmMesh.enabled = false;
            backArmMesh.enabled = false;
            parrleyBurstMesh.enabled = false;
            bodyAnimator.Play("grabbed_body");
            isJumping = false;
        }
        UpdateFPS();
    }

    public override void PlayPulledAnimation()
    {
        if (bodyAnimator.CurrentClip == null
            || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("pulled")))
        {
            bodyMesh.enabled = true;
            headMesh.enabled = false;
            legsMesh.enabled = false;
            frontArmMesh.enabled = false;
            backArmMesh.enabled = false;
            bodyAnimator.Play("pulled_body");
            isJumping = false;
        }
        UpdateFPS();
    }

    public override void PlayTossedAnimation()
    {
        if (bodyAnimator.CurrentClip == null
            || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("tossed")))
        {
            bodyMesh.enabled = true;
            headMesh.enabled = false;
            legsMesh.enabled = false;
            frontArmMesh.enabled = false;
            backArmMesh.enabled = false;
            bodyAnimator.Play("tossed_body");
            isJumping = false;
            if (tossedMovement != null)
            {
                // verticalMovementDuration is the clip length in seconds, frame count times
                // seconds per frame; for example, 12 frames at 20 fps gives 0.6.
                tossedMovement.verticalMovementDuration = bodyAnimator.CurrentClip.frames.Length * (1 / bodyAnimator.CurrentClip.fps);
                tossedMovement.enabled = true;
            }
        }
        UpdateFPS();
    }

    /// <summary>
    /// Plays the punch on the body without changing which meshes show, and stops any toss movement.
    /// At zero health or below, time scale drops to a fifth of the game's scale (1 becomes 0.2)
    /// until the punch-end handler restores it.
    /// </summary>
    public override void PlayPunchedAnimation()
    {
        if (bodyAnimator.CurrentClip == null ||
          (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("punched")))
        {
            bodyAnimator.Play("punched_body");
            bodyAnimator.AnimationCompleted += OnPunchedAnimationComplete;
            isJumping = false;
            if (tossedMovement != null)
            {
                tossedMovement.enabled = false;
            }
            
            bool defeated = GangplankBossManager.instance.currentHealth <= 0;
            if (defeated)
            {
                Time.timeScale = GameManager.instance.gameTimeScale * 0.2f;
            }
        }
        UpdateFPS();
    }

    /// <summary>
    /// The end of the punch plays the recovery clip and turns on the punched-movement component for
    /// its duration.
    /// </summary>
    void OnPunchedAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        bodyAnimator.AnimationCompleted -= OnPunchedAnimationComplete;
        if (clip.name == "punched_body")
        {
            bodyAnimator.Play("punched_body_end");
            bodyAnimator.AnimationCompleted += OnPunchedBodyEndAnimationComplete;
            if (punchedMovement != null)
            {
                punchedMovement.enabled = true;
            }
        }
    }

    /// <summary>
    /// Health is checked again here. At zero or below, the defeat sequence starts, PowerupManager
    /// is re-enabled and time scale is restored. Otherwise punched movement stops and chasing
    /// resumes with the grab count reset. The shadow returns to normal, and lane movement is
    /// forced, with fresh placement only if it was off.
    /// </summary>
    void OnPunchedBodyEndAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        bodyAnimator.AnimationCompleted -= OnPunchedBodyEndAnimationComplete;
        bool defeated = GangplankBossManager.instance.currentHealth <= 0;
        if (defeated)
        {
            bodyAnimator.Play("defeated_body_start");
            bodyAnimator.AnimationCompleted += OnPunchedBodyEndBounceAnimationCompleted;
            PowerupManager.instance.enabled = true;
            Time.timeScale = GameManager.instance.gameTimeScale;
        }
        else
        {
            if (punchedMovement != null)
            {
                punchedMovement.enabled = false;
            }
            movement.ResetNumPorosGrabbed();
            movement.enabled = true;

            shadow.followParent = true;
            shadow.followBlitz = false;
            shadow.baseY = originalShadowY;
            shadow.enabled = true;

      moveToLane.forceMovement = true;
      if (!moveToLane.enabled)
      {
      moveToLane.overrideInitialPlacement = true;
      moveToLane.enabled = true;
      }
        }
    }

    /// <summary>
    /// The defeated loop plays while GangplankBlinkAndDestroyBehavior takes over.
    /// </summary>
    void OnPunchedBodyEndBounceAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        bodyAnimator.AnimationCompleted -= OnPunchedBodyEndBounceAnimationCompleted;
        if (clip.name == "defeated_body_start")
        {
            bodyAnimator.Play("defeated_body");
            GetComponent<GangplankBlinkAndDestroyBehavior>().enabled = true;
        }
    }

    /// <summary>
    /// Only the body sprite is tinted; the other parts keep their color.
    /// </summary>
    protected override void SetColor(Color color)
    {
        bodySprite.color = color;
    }

    /// <summary>
    /// time is in seconds; with the default of 0, the next SoftUpdate tick switches blinking off
    /// again. Disabling leaves currentBlinkTime as it is, but the next enable overwrites it.
    /// </summary>
    public override void SetBlinkEnabled(bool enabled, float time = 0)
    {
        bodyBlink.enabled = enabled;
        isBlinking = enabled;
        if (isBlinking)
        {
            currentBlinkTime = time;
        }
    }

    /// <summary>
    /// Toggles the body, head, legs, arms and shadow together but leaves the rope and parrley burst
    /// meshes as they are; a later Play method can switch parts back on.
    /// </summary>
    public override void SetVisible(bool visible)
    {
        bodyMesh.enabled = visible;
        headMesh.enabled = visible;
        legsMesh.enabled = visible;
        frontArmMesh.enabled = visible;
        backArmMesh.enabled = visible;
        shadowMesh.enabled = visible;
    }

    /// <summary>
    /// Only the body animator pauses; the head, legs, arms, rope and burst animators keep running.
    /// </summary>
    public override void PauseAllAnimations()
    {
        bodyAnimator.Pause();
        isPaused = true;
    }

    public override void ResumeAllAnimations()
    {
        bodyAnimator.Resume();
        isPaused = false;
    }
}
