/*
 * Keeps a Tibbers body sprite, its shadow and its blink state in step with the annie character's
 * animation. Each public Play method starts a named tk2d clip on the body only when the body is
 * not already on a matching clip, toggles the body and shadow meshes, and some chain follow-up
 * clips through AnimationCompleted handlers that unsubscribe themselves before subscribing the
 * next one. SoftUpdate is registered with SoftPauseScript while the component is enabled. It
 * places the small body next to annie using per-clip, per-frame offset tables, rescales the shadow
 * during the growing and shrinking clips, and counts down blinking. Finishing the growing clip
 * sets isGrown, which stops the offset tables from moving the body and unlocks the big charge
 * methods.
 */
using UnityEngine;

public class TibbersAnimationController : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so the component that woke most recently is the one other scripts reach
    /// through instance.
    /// </summary>
    private static TibbersAnimationController mInstance = null;

    public static TibbersAnimationController instance {
        get {
            return mInstance;
        }
    }

    /// <summary>
    /// Set only by OnGrowingComplete in this class. While true, SoftUpdate no longer writes
    /// localPosition, PlayGrowingAnimation does nothing, and the two big charge methods are allowed
    /// to run.
    /// </summary>
    public bool isGrown;
    public bool isPaused;
    public bool isJumping;
    /// <summary>
    /// Mirrors whether bodyBlink is enabled; SoftUpdate counts currentBlinkTime down only while
    /// this is true.
    /// </summary>
    public bool isBlinking;

    private Transform myTransform;
    private Transform annieTransform;
    private Transform playerTransform;

    private MeshRenderer bodyMesh;
    private MeshRenderer shadowMesh;
    private tk2dSprite bodySprite;
    private tk2dSprite shadowSprite;

    public tk2dSpriteAnimator bodyAnimator;
    private tk2dSpriteAnimator annieAnimator;

    private BlinkBehavior bodyBlink;

    /// <summary>
    /// Speed seen on the previous SoftUpdate. It starts at 0 in Awake, so the first tick at any
    /// nonzero speed counts as a change.
    /// </summary>
    private float lastGameSpeed;
    /// <summary>
    /// Seconds of blinking left, decremented by SoftUpdate and set by SetBlinkEnabled.
    /// </summary>
    private float currentBlinkTime;

    private TibbersGrowingMovementBehavior growMovement;
    private TibbersCollisionBehavior box;
    private TibbersTossedBodyMovementBehavior tossedMovement;
    private TibbersPunchedBodyMovementBehavior punchedMovement;
    private ShadowBehavior shadow;

    /// <summary>
    /// Local y of the shadow child in the pooled tibbers prefab. It is read from the prefab rather
    /// than this instance so that ResetShadow always restores the prefab's value, whatever this
    /// instance's shadow was moved to.
    /// </summary>
    private float originalShadowY;

    /// <summary>
    /// Shadow sprite scale captured in Awake. SoftUpdate falls back to these values whenever no
    /// growing or shrinking frame overrides them.
    /// </summary>
    private float fullShadowSizeX;
    private float fullShadowSizeY;

    private TibbersChargeAttackBehavior chargeBehavior;

    /// <summary>
    /// Caches child components and sibling behaviours and configures the shadow. It needs
    /// ChampionManager.instance and PrefabManager.instance to exist already, a "sprites/body" child
    /// and a "shadow" descendant, and an "annie(Clone)" or "annieNasher(Clone)" object in the
    /// scene.
    /// </summary>
    private void Awake() {
        TibbersAnimationController.mInstance = this;
        this.myTransform = this.transform;
        this.playerTransform = ChampionManager.instance.playerTransform;

        // FindChild looks only at direct children, so "body" must sit directly under "sprites".
        Transform sprites = this.transform.FindChild("sprites");

        Transform body = sprites.FindChild("body");
        bodyMesh = body.GetComponent<MeshRenderer>();
        bodySprite = body.GetComponent<tk2dSprite>();
        bodyAnimator = body.GetComponent<tk2dSpriteAnimator>();
        bodyBlink = body.GetComponent<BlinkBehavior>();

        // GameObject.Find matches by name among active objects; the second name is tried only when
        // the first is not found.
        GameObject annieClone = GameObject.Find("annie(Clone)");
        if (annieClone == null) {
            annieClone = GameObject.Find("annieNasher(Clone)");
        }

        annieTransform = annieClone.transform;

        lastGameSpeed = 0.0f;

        growMovement = this.GetComponent<TibbersGrowingMovementBehavior>();
        box = this.GetComponent<TibbersCollisionBehavior>();
        tossedMovement = this.GetComponent<TibbersTossedBodyMovementBehavior>();
        punchedMovement = this.GetComponent<TibbersPunchedBodyMovementBehavior>();

        // Reads the shadow height from the pool's prefab, not from this instance, so the stored
        // value is the prefab's own value.
        GameObject tibbersPrefab = PrefabManager.instance.ObjectPool("tibbers").GetPrefab();
        Transform tibbersShadow = tibbersPrefab.transform.FindChildRecursive("shadow");
        originalShadowY = tibbersShadow.transform.localPosition.y;

        shadow = this.GetComponent<ShadowBehavior>();

        // Initial shadow setup, the same values ResetShadow restores later: follow this object at
        // the prefab's shadow height.
        shadow.followParent = true;
        shadow.followBlitz = false;
        shadow.baseY = originalShadowY;
        shadow.enabled = true;

        Transform shadowTransform = this.transform.FindChildRecursive("shadow");
        shadowMesh = shadowTransform.GetComponent<MeshRenderer>();
        shadowSprite = shadowTransform.GetComponent<tk2dSprite>();

        // Taken from this instance's shadow sprite as it is at Awake; SoftUpdate treats it as the
        // full-size shadow.
        fullShadowSizeX = shadowSprite.scale.x;
        fullShadowSizeY = shadowSprite.scale.y;

        chargeBehavior = this.GetComponent<TibbersChargeAttackBehavior>();
    }

    /// <summary>
    /// Runs on every enable, including reuse from a pool. It refetches annie's animator because
    /// AnnieAnimationController.instance may differ between activations, and it restarts the small
    /// running clip from time 0.
    /// </summary>
    private void OnEnable() {
        isPaused = false;

        annieAnimator = AnnieAnimationController.instance.bodyAnimator;

        SetVisible(true);
        PlayRunningSmallAnimation();

        // Paired with the removal in OnDisable, so SoftUpdate is called only while this component
        // is enabled.
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, this.SoftUpdate);
    }

    private void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, this.SoftUpdate);
    }

    /// <summary>
    /// Per-tick update driven by SoftPauseScript. It positions the small body from annie's current
    /// clip and frame, sets the shadow scale from the body's own clip and frame, and ends a timed
    /// blink.
    /// </summary>
    private void SoftUpdate(GameObject dispatcher) {
        // Calls UpdateFPS only on the tick where the game speed differs from the previous tick's
        // value.
        if (SpeedManager.instance.currentSpeed != lastGameSpeed) {
            UpdateFPS(20.0f);
        }

        lastGameSpeed = SpeedManager.instance.currentSpeed;

        // Any clip or frame not listed below leaves both at 0, which puts the body at local (0,
        // -0.205) after the final assignment.
        float x = 0.0f;
        float y = 0.0f;

        // Skipped once grown, and also during the growing clip, when the growMovement behaviour is
        // moving the body instead.
        if (!isGrown && !bodyAnimator.CurrentClip.name.Contains("growing")) {
            string clipName = annieAnimator.CurrentClip.name;

            // Branch order matters: any name containing "run" is caught here first, while
            // "jump_body" must match exactly, so "jump_body_prep" and "jump_body_end" fall through
            // to their own branches further down.
            if (clipName.Contains("run") || clipName == "jump_body") {
                string armClipName = AnnieAnimationController.instance.backArmAnimator.CurrentClip.name;

                // While annie's back arm is on "incinerate_arm", the offsets follow the arm's
                // frame instead of annie's body frame.
                if (armClipName != "incinerate_arm") {
                    // Offsets indexed by annie's body frame; frames 11 and above get (0, 0).
                    switch (annieAnimator.CurrentFrame) {
                        case 0:
                            x = 0.1561325f;
                            y = 0.1126422f;
                            break;
                        case 1:
                            x = 0.1064776f;
                            y = 0.1873803f;
                            break;
                        case 2:
                            x = 0.1561764f;
                            y = 0.08745961f;
                            break;
                        case 3:
                            x = 0.1128253f;
                            y = 0.0f;
                            break;
                        case 4:
                            x = 0.06889987f;
                            y = -0.03167469f;
                            break;
                        case 5:
                            x = 0.01244706f;
                            y = -0.02525516f;
                            break;
                        case 6:
                            x = -0.05001777f;
                            y = 0.01239489f;
                            break;
                        case 7:
                            x = -0.08103919f;
                            y = 0.06205307f;
                            break;
                        case 8:
                            x = -0.04976666f;
                            y = 0.01262988f;
                            break;
                        case 9:
                            x = 0.06263775f;
                            y = -0.01895969f;
                            break;
                        case 10:
                            x = 0.1127299f;
                            y = -0.01259203f;
                            break;
                    }
                } else {
                    // Offsets here are relative to the back arm's local position. The +0.205
                    // cancels the -0.205 applied at the end. For example, on frame 0 with the arm
                    // at local (a, b), the body ends at (a + 0.02838701, b - 0.3143156).
                    Transform backArm = AnnieAnimationController.instance.backArm;
                    // Only frames 0 to 6 of the arm clip are listed; later frames leave x and y at
                    // 0.
                    switch (AnnieAnimationController.instance.backArmAnimator.CurrentFrame) {
                        case 0:
                            x = backArm.localPosition.x + 0.02838701f;
                            y = backArm.localPosition.y + -0.3143156f + 0.205f;
                            break;
                        case 1:
                            x = backArm.localPosition.x + 0.07787424f;
                            y = backArm.localPosition.y + -0.2581409f + 0.205f;
                            break;
                        case 2:
                            x = backArm.localPosition.x + 0.07787424f;
                            y = backArm.localPosition.y + -0.1712038f + 0.205f;
                            break;
                        case 3:
                            x = backArm.localPosition.x + 0.04042441f;
                            y = backArm.localPosition.y + -0.05885421f + 0.205f;
                            break;
                        case 4:
                            x = backArm.localPosition.x + 0.04711193f;
                            y = backArm.localPosition.y + -0.04815426f + 0.205f;
                            break;
                        case 5:
                            x = backArm.localPosition.x + 0.07787436f;
                            y = backArm.localPosition.y + -0.08426661f + 0.205f;
                            break;
                        case 6:
                            x = backArm.localPosition.x + 0.06717449f;
                            y = backArm.localPosition.y + -0.3263531f + 0.205f;
                            break;
                    }
                }
            } else if (clipName.Contains("grabbed")) {
                x = 0.1179919f;
                y = -0.03423601f;
            } else if (clipName.Contains("pulled")) {
                x = 0.162605f;
                y = 0.03446824f;
            } else if (clipName.Contains("tossed")) {
                // Frames 0 to 2 share one offset, and frames 5 and 6 share another.
                switch (annieAnimator.CurrentFrame) {
                    case 0:
                    case 1:
                    case 2:
                        x = 0.1217932f;
                        y = 0.1057161f;
                        break;
                    case 3:
                        x = 0.01553553f;
                        y = 0.01901288f;
                        break;
                    case 4:
                        x = 0.1218989f;
                        y = 0.1121663f;
                        break;
                    case 5:
                        x = 0.01503259f;
                        y = 0.2682375f;
                        break;
                    case 6:
                        x = 0.01503259f;
                        y = 0.2682375f;
                        break;
                }
            } else if (clipName == "punched_body") {
                x = -0.04705012f;
                y = 0.06524245f;
            } else if (clipName == "punched_body_end") {
                // Frames are paired (0-1, 2-3, 4-5) onto the same offset; frames above 7 give (0,
                // 0).
                switch (annieAnimator.CurrentFrame) {
                    case 0:
                    case 1:
                        x = 0.1218438f;
                        y = 0.1059353f;
                        break;
                    case 2:
                    case 3:
                        x = 0.084508f;
                        y = 0.02203109f;
                        break;
                    case 4:
                    case 5:
                        x = -0.009083629f;
                        y = -0.01869351f;
                        break;
                    case 6:
                        x = -0.0467149f;
                        y = 0.1874566f;
                        break;
                    case 7:
                        x = -0.01852608f;
                        y = 0.1787559f;
                        break;
                }
            } else if (clipName == "jump_body_prep") {
                switch (annieAnimator.CurrentFrame) {
                    case 0:
                        x = 0.07172298f;
                        y = 0.01861963f;
                        break;
                    case 1:
                        x = 0.07794452f;
                        y = 0.002792319f;
                        break;
                    case 2:
                        x = 0.1096802f;
                        y = 0.01583442f;
                        break;
                    case 3:
                        x = 0.1062022f;
                        y = 0.009313368f;
                        break;
                }
            } else if (clipName == "jump_body_end") {
                x = 0.05403012f;
                y = 0.002290193f;
            } else if (clipName == "pre_charge_body") {
                switch (annieAnimator.CurrentFrame) {
                    case 0:
                        x = 0.1312004f;
                        y = 0.010363191f;
                        break;
                    case 1:
                        x = 0.08728871f;
                        y = -0.022293001f;
                        break;
                    case 2:
                        x = -0.008403556f;
                        y = 0.0620133f;
                        break;
                }
            } else if (clipName == "charge_body") {
                switch (annieAnimator.CurrentFrame) {
                    case 0:
                        x = -0.1747623f;
                        y = 0.065927595f;
                        break;
                    case 1:
                        x = -0.128769f;
                        y = -0.019208908f;
                        break;
                    case 2:
                        x = -0.09584277f;
                        y = -0.003355503f;
                        break;
                    case 3:
                        x = 0.01635027f;
                        y = 0.05274099f;
                        break;
                    case 4:
                        x = -0.04706318f;
                        y = -0.03994021f;
                        break;
                    case 5:
                        x = 0.02384631f;
                        y = 0.027654797f;
                        break;
                    case 6:
                        x = 0.002243884f;
                        y = 0.023025692f;
                        break;
                    case 7:
                        x = 0.003348974f;
                        y = 0.0281934f;
                        break;
                    case 8:
                        x = -0.1411712f;
                        y = 0.11001738f;
                        break;
                }
            } else if (clipName == "crash_body") {
                switch (annieAnimator.CurrentFrame) {
                    case 0:
                        x = 0.1149271f;
                        y = -0.008999303f;
                        break;
                    case 1:
                        x = -0.003654584f;
                        y = 0.057522103f;
                        break;
                    case 2:
                        x = -0.01956188f;
                        y = 0.099459596f;
                        break;
                    case 3:
                        x = 0.0108066f;
                        y = 0.22527182f;
                        break;
                    case 4:
                        x = 0.01948331f;
                        y = 0.0980135f;
                        break;
                    case 5:
                        x = 0.01225907f;
                        y = -0.031417295f;
                        break;
                    case 6:
                        x = 0.01293424f;
                        y = -0.037367f;
                        break;
                    case 7:
                        x = -0.006473064f;
                        y = -0.006342709f;
                        break;
                    case 8:
                        x = 0.02461624f;
                        y = -0.037671596f;
                        break;
                    case 9:
                        x = 0.01312876f;
                        y = -0.037671596f;
                        break;
                    case 10:
                        x = 0.000293076f;
                        y = -0.044348106f;
                        break;
                    case 11:
                        x = 0.01281208f;
                        y = -0.037585303f;
                        break;
                    case 12:
                        x = 0.01281208f;
                        y = -0.037585303f;
                        break;
                }
            } else if (clipName.Contains("defeat")) {
                switch (annieAnimator.CurrentFrame) {
                    case 0:
                    case 1:
                    case 2:
                        x = 0.02494651f;
                        y = 0.02515522f;
                        break;
                    case 3:
                        x = 0.01279974f;
                        y = 0.0188389f;
                        break;
                    case 4:
                        x = 0.08695781f;
                        y = 0.1124135f;
                        break;
                    case 5:
                    case 6:
                    case 7:
                        x = 0.01250404f;
                        y = 0.2677257f;
                        break;
                    case 8:
                        x = 0.006099403f;
                        y = 0.2373037f;
                        break;
                    case 9:
                        x = 0.006099403f;
                        y = 0.1500407f;
                        break;
                    case 10:
                        x = 0.006291449f;
                        y = 0.128233f;
                        break;
                    case 11:
                        x = 0.003019631f;
                        y = 0.09991316f;
                        break;
                }
            }

            // Keeps the current z and shifts y down by 0.205 for every case above, including the
            // ones that left x and y at 0.
            myTransform.localPosition = new Vector3(x, y - 0.205f, myTransform.localPosition.z);
        }

        // Reset to full size each tick, so the shadow snaps back as soon as neither the growing
        // nor the shrinking clip is playing.
        float shadowSizeX = fullShadowSizeX;
        float shadowSizeY = fullShadowSizeY;

        // Growing checked first: the shadow widens 0.5, 0.7, 0.9, 1.1, 1.3, 1.5 over frames 0 to
        // 5, with y capped at 1.0 from frame 3 on, and returns to the stored full size on frame 6
        // and any later frame.
        if (bodyAnimator.CurrentClip.name.Contains("growing")) {
            switch (bodyAnimator.CurrentFrame) {
                case 0:
                    shadowSizeX = 0.5f;
                    shadowSizeY = 0.5f;
                    break;
                case 1:
                    shadowSizeX = 0.7f;
                    shadowSizeY = 0.7f;
                    break;
                case 2:
                    shadowSizeX = 0.9f;
                    shadowSizeY = 0.9f;
                    break;
                case 3:
                    shadowSizeX = 1.1f;
                    shadowSizeY = 1.0f;
                    break;
                case 4:
                    shadowSizeX = 1.3f;
                    shadowSizeY = 1.0f;
                    break;
                case 5:
                    shadowSizeX = 1.5f;
                    shadowSizeY = 1.0f;
                    break;
                case 6:
                    shadowSizeX = fullShadowSizeX;
                    shadowSizeY = fullShadowSizeY;
                    break;
            }
        } else if (bodyAnimator.CurrentClip.name.Contains("punched_body_end_big")) {
            switch (bodyAnimator.CurrentFrame) {
                case 0:
                    shadowSizeX = fullShadowSizeX;
                    shadowSizeY = fullShadowSizeY;
                    break;
                case 1:
                    shadowSizeX = 1.5f;
                    shadowSizeY = 1.0f;
                    break;
                case 2:
                    shadowSizeX = 1.3f;
                    shadowSizeY = 1.0f;
                    break;
                case 3:
                    shadowSizeX = 1.1f;
                    shadowSizeY = 1.0f;
                    break;
                case 4:
                    shadowSizeX = 0.9f;
                    shadowSizeY = 0.9f;
                    break;
                case 5:
                    shadowSizeX = 0.7f;
                    shadowSizeY = 0.7f;
                    break;
                case 6:
                    shadowSizeX = 0.5f;
                    shadowSizeY = 0.5f;
                    break;
            }
        }

        shadowSprite.scale = new Vector3(shadowSizeX, shadowSizeY, 1.0f);

        // Uses Time.deltaTime rather than the game speed. For example, SetBlinkEnabled(true, 0.5f)
        // with updates 1/60 s apart stops blinking after about 30 updates. A time of 0 stops it on
        // the very next update.
        if (isBlinking) {
            currentBlinkTime -= UnityEngine.Time.deltaTime;
            if (currentBlinkTime <= 0.0f) {
                SetBlinkEnabled(false);
            }
        }
    }

    private void UpdateFPS(float desiredFPS = 20.0f) {
    }

    /// <summary>
    /// Like every Play method below, it restarts nothing when the body is already on a clip whose
    /// name contains the target name, so calling it every frame is harmless. With useAnnieTime it
    /// starts at annie's current clip time, so the two run cycles line up.
    /// </summary>
    public void PlayRunningSmallAnimation(bool useAnnieTime = false) {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("run_body_small"))) {
            float initialTime = !useAnnieTime ? 0.0f : annieAnimator.ClipTimeSeconds;

            bodyMesh.enabled = true;
            // Small clips hide the shadow mesh; the big clips below show it.
            shadowMesh.enabled = false;

            bodyAnimator.PlayFrom("run_body_small", initialTime);

            isJumping = false;
        }

        UpdateFPS();
    }

    /// <summary>
    /// Also clears the mirroring left by PlayChargingPrepBigAnimation by setting localScale back to
    /// one.
    /// </summary>
    public void PlayRunningBigAnimation() {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("run_body_big"))) {
            int initialFrame = 0;

            bodyMesh.enabled = true;
            shadowMesh.enabled = true;

            bodyAnimator.PlayFromFrame("run_body_big", initialFrame);

            isJumping = false;

            myTransform.localScale = Vector3.one;
        }

        UpdateFPS();
    }

    public void PlayIncinerateSmallAnimation() {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("incinerate_body_small"))) {
            float initialTime = 0.0f;

            bodyMesh.enabled = true;
            shadowMesh.enabled = false;

            bodyAnimator.PlayFrom("incinerate_body_small", initialTime);

            isJumping = false;
        }

        UpdateFPS();
    }

    public void PlayGrabbedSmallAnimation() {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("grabbed_body_small"))) {
            int initialFrame = 0;

            bodyMesh.enabled = true;
            shadowMesh.enabled = false;

            bodyAnimator.PlayFromFrame("grabbed_body_small", initialFrame);

            isJumping = false;
        }

        UpdateFPS();
    }

    /// <summary>
    /// Picks the "_charge" variant when the body's current clip name contains "charge", otherwise
    /// "_run". It also turns off the RunAlongTrackBehavior and FollowTargetScript on this object,
    /// so those components must be present.
    /// </summary>
    public void PlayGrabbedBigAnimation() {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("grabbed_body_big"))) {
            int initialFrame = 0;

            bodyMesh.enabled = true;
            shadowMesh.enabled = true;

            bodyAnimator.PlayFromFrame("grabbed_body_big_" + (!bodyAnimator.CurrentClip.name.Contains("charge") ? "run" : "charge"), initialFrame);

            RunAlongTrackBehavior runBehavior = this.GetComponent<RunAlongTrackBehavior>();
            runBehavior.enabled = false;
            FollowTargetScript followBehavior = this.GetComponent<FollowTargetScript>();
            followBehavior.enabled = false;

            isJumping = false;
        }

        UpdateFPS();
    }

    public void PlayPulledSmallAnimation() {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("pulled_body_small"))) {
            int initialFrame = 0;

            bodyMesh.enabled = true;
            shadowMesh.enabled = false;

            bodyAnimator.PlayFromFrame("pulled_body_small", initialFrame);

            isJumping = false;
        }

        UpdateFPS();
    }

    /// <summary>
    /// Chooses "_run" or "_charge" from the current clip name, like the grabbed big variant, but
    /// leaves the movement behaviours as they are.
    /// </summary>
    public void PlayPulledBigAnimation() {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("pulled_body_big"))) {
            int initialFrame = 0;

            bodyMesh.enabled = true;
            shadowMesh.enabled = true;

            bodyAnimator.PlayFromFrame("pulled_body_big_" + (!bodyAnimator.CurrentClip.name.Contains("charge") ? "run" : "charge"), initialFrame);

            isJumping = false;
        }

        UpdateFPS();
    }

    public void PlayTossedSmallAnimation() {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("tossed_body_small"))) {
            int initialFrame = 0;

            bodyMesh.enabled = true;
            shadowMesh.enabled = false;

            bodyAnimator.PlayFromFrame("tossed_body_small", initialFrame);

            isJumping = false;
        }

        UpdateFPS();
    }

    /// <summary>
    /// After the new clip starts, CurrentClip is that clip, so the vertical movement lasts exactly
    /// one pass through it. For example, 12 frames at 24 fps gives 12 × (1/24) = 0.5 s.
    /// </summary>
    public void PlayTossedBigAnimation() {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("tossed_body_big"))) {
            int initialFrame = 0;

            bodyMesh.enabled = true;
            shadowMesh.enabled = true;

            bodyAnimator.PlayFromFrame("tossed_body_big_" + (!bodyAnimator.CurrentClip.name.Contains("charge") ? "run" : "charge"), initialFrame);

            isJumping = false;

            tossedMovement.verticalMovementDuration = bodyAnimator.CurrentClip.frames.Length * (1.0f / bodyAnimator.CurrentClip.fps);
            tossedMovement.enabled = true;
        }

        UpdateFPS();
    }

    public void PlayPunchedSmallAnimation() {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("punched_body_small"))) {
            int initialFrame = 0;

            bodyMesh.enabled = true;
            shadowMesh.enabled = false;

            bodyAnimator.PlayFromFrame("punched_body_small", initialFrame);

            isJumping = false;
        }

        UpdateFPS();
    }

    public void PlayPunchedEndSmallAnimation() {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("punched_body_end_small"))) {
            int initialFrame = 0;

            bodyMesh.enabled = true;
            shadowMesh.enabled = false;

            bodyAnimator.PlayFromFrame("punched_body_end_small", initialFrame);

            isJumping = false;
        }

        UpdateFPS();
    }

    /// <summary>
    /// Starts a two-stage chain. When the punched clip completes, OnPunchedBigAnimationComplete
    /// plays the matching end clip and starts punchedMovement. When that clip completes,
    /// OnPunchedEndBigAnimationComplete hides the shadow. tossedMovement is stopped here so the two
    /// movements do not overlap.
    /// </summary>
    public void PlayPunchedBigAnimation() {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("punched_body_big"))) {
            int initialFrame = 0;

            bodyMesh.enabled = true;
            shadowMesh.enabled = true;

            bodyAnimator.PlayFromFrame("punched_body_big_" + (!bodyAnimator.CurrentClip.name.Contains("charge") ? "run" : "charge"), initialFrame);
            bodyAnimator.AnimationCompleted += OnPunchedBigAnimationComplete;

            isJumping = false;

            tossedMovement.enabled = false;
        }

        UpdateFPS();
    }

    /// <summary>
    /// Removes itself first so it fires once, then keeps the run or charge variant by looking at
    /// the name of the clip that just completed.
    /// </summary>
    private void OnPunchedBigAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        bodyAnimator.AnimationCompleted -= OnPunchedBigAnimationComplete;
        
        bool bigChargeClip = clip.name.Contains("charge");
        bodyAnimator.PlayFromFrame("punched_body_end_big_" + (!bigChargeClip ? "run" : "charge"), 0);
        bodyAnimator.AnimationCompleted += OnPunchedEndBigAnimationComplete;
        
        punchedMovement.enabled = true;
    }

    /// <summary>
    /// Last link of the punched chain; it hides only the shadow and leaves the body visible.
    /// </summary>
    private void OnPunchedEndBigAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        bodyAnimator.AnimationCompleted -= OnPunchedEndBigAnimationComplete;

        shadowMesh.enabled = false;
    }

    public void PlayJumpPrepSmallAnimation() {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("jump_body_prep_small"))) {
            int initialFrame = 0;

            bodyMesh.enabled = true;
            shadowMesh.enabled = false;

            bodyAnimator.PlayFromFrame("jump_body_prep_small", initialFrame);

            isJumping = false;
        }

        UpdateFPS();
    }

    public void PlayJumpEndSmallAnimation() {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("jump_body_end_small"))) {
            int initialFrame = 0;

            bodyMesh.enabled = true;
            shadowMesh.enabled = false;

            bodyAnimator.PlayFromFrame("jump_body_end_small", initialFrame);

            isJumping = false;
        }

        UpdateFPS();
    }

    public void PlayPrepChargeSmallAnimation() {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("pre_charge_body_small"))) {
            int initialFrame = 0;

            bodyMesh.enabled = true;
            shadowMesh.enabled = false;

            bodyAnimator.PlayFromFrame("pre_charge_body_small", initialFrame);

            isJumping = false;
        }

        UpdateFPS();
    }

    public void PlayChargeSmallAnimation() {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name != "charge_body_small")) {
            int initialFrame = 0;

            bodyMesh.enabled = true;
            shadowMesh.enabled = false;

            bodyAnimator.PlayFromFrame("charge_body_small", initialFrame);

            isJumping = false;
        }

        UpdateFPS();
    }

    public void PlayCrashSmallAnimation() {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("crash_body_small"))) {
            int initialFrame = 0;

            bodyMesh.enabled = true;
            shadowMesh.enabled = false;

            bodyAnimator.PlayFromFrame("crash_body_small", initialFrame);

            isJumping = false;
        }

        UpdateFPS();
    }

    /// <summary>
    /// The completion handler hides the body mesh, so the small defeated clip ends with the body
    /// invisible while the GameObject stays active.
    /// </summary>
    public void PlayDefeatedSmallAnimation() {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("defeated_body_small"))) {
            int initialFrame = 0;

            bodyMesh.enabled = true;
            shadowMesh.enabled = false;

            bodyAnimator.PlayFromFrame("defeated_body_small", initialFrame);
            bodyAnimator.AnimationCompleted += OnDefeatedBodySmallEnd;

            isJumping = false;
        }

        UpdateFPS();
    }

    private void OnDefeatedBodySmallEnd(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        bodyAnimator.AnimationCompleted -= OnDefeatedBodySmallEnd;

        SetVisible(false);
    }

    /// <summary>
    /// l_x is handed to growMovement as a destination x relative to the player. While growing, the
    /// shadow stops following this object and holds the world y of annie's shadow. The
    /// AnnieTibbersBehavior on the annie object is also flagged readyToMoveCamera. Nothing happens
    /// once isGrown is true.
    /// </summary>
    public void PlayGrowingAnimation(float l_x) {
        if (!isGrown) {
            if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("growing_body"))) {
                int initialFrame = 0;

                bodyMesh.enabled = true;
                shadowMesh.enabled = true;

                bodyAnimator.PlayFromFrame("growing_body", initialFrame);

                bodyAnimator.AnimationCompleted += OnGrowingComplete;

                growMovement.destinationXRelativeToPlayer = l_x;
                growMovement.enabled = true;

                shadow.followParent = false;
                shadow.followBlitz = false;
                // Uses the world position of annie's shadow, while ResetShadow restores the
                // prefab's local value.
                shadow.baseY = annieTransform.FindChildRecursive("shadow").position.y;

                isJumping = false;

                AnnieTibbersBehavior targetBehavior = annieTransform.GetComponent<AnnieTibbersBehavior>();
                targetBehavior.readyToMoveCamera = true;
            }

            // Reached whenever the body is not yet grown, even if the growing clip is already
            // playing.
            UpdateFPS();
        }
    }

    /// <summary>
    /// Marks the body as grown, which ends the offset tracking in SoftUpdate and unlocks the charge
    /// methods, then calls ReenableBox on the collision behaviour.
    /// </summary>
    private void OnGrowingComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        bodyAnimator.AnimationCompleted -= OnGrowingComplete;

        isGrown = true;

        box.ReenableBox();
    }

    /// <summary>
    /// The prep clip and the facing both depend on which side of the player this object is. If its
    /// x is greater than the player's, it uses "front" with scale x 1; otherwise, including equal
    /// x, it uses "back" with scale x -1, which mirrors the body. For example, body at x 5 and
    /// player at x 3 plays "charge_body_prep_front_big".
    /// </summary>
    public void PlayChargingPrepBigAnimation() {
        if (isGrown) {
            if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("charge_body_prep"))) {
                int initialFrame = 0;

                bodyMesh.enabled = true;
                shadowMesh.enabled = true;

                bodyAnimator.PlayFromFrame("charge_body_prep_" + (!(myTransform.position.x > playerTransform.position.x) ? "back" : "front") + "_big", initialFrame);
                bodyAnimator.AnimationCompleted += OnChargingPrepAnimationComplete;

                myTransform.localScale = new Vector3((!(myTransform.position.x > playerTransform.position.x) ? -1 : 1), 1, 1);

                isJumping = false;
            }

            UpdateFPS();
        }
    }

    /// <summary>
    /// Moves straight into the launch clip and tells the charge behaviour it may start moving.
    /// </summary>
    private void OnChargingPrepAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        bodyAnimator.AnimationCompleted -= OnChargingPrepAnimationComplete;

        bodyAnimator.PlayFromFrame("charge_body_launch_big", 0);

        chargeBehavior.isReadyToCharge = true;
    }

    public void PlayChargingSwipeBigAnimation() {
        if (isGrown) {
            if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("charge_body_swipe"))) {
                int initialFrame = 0;

                bodyMesh.enabled = true;
                shadowMesh.enabled = true;

                bodyAnimator.PlayFromFrame("charge_body_swipe_big", initialFrame);
                bodyAnimator.AnimationCompleted += OnChargingSwipeAnimationComplete;

                isJumping = false;
            }

            UpdateFPS();
        }
    }

    /// <summary>
    /// Chooses the return clip side with the same x comparison as the prep, restores the unmirrored
    /// scale, and records the attack on the charge behaviour. The return handler then switches back
    /// to the big running clip.
    /// </summary>
    private void OnChargingSwipeAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        bodyAnimator.AnimationCompleted -= OnChargingSwipeAnimationComplete;

        bodyAnimator.PlayFromFrame("charge_body_return_" + (!(myTransform.position.x > playerTransform.position.x) ? "back" : "front") + "_big", 0);
        bodyAnimator.AnimationCompleted += OnChargingReturnAnimationComplete;

        myTransform.localScale = Vector3.one;

        chargeBehavior.hasAttacked = true;
    }

    /// <summary>
    /// Unsubscribes on any completion but goes back to running only if the finished clip is a
    /// return clip, so a different clip completing first simply ends the chain.
    /// </summary>
    private void OnChargingReturnAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        bodyAnimator.AnimationCompleted -= OnChargingReturnAnimationComplete;

        if (clip.name.Contains("return")) {
            PlayRunningBigAnimation();
        }
    }

    /// <summary>
    /// Restores the shadow settings from Awake, undoing the annie-anchored shadow set by
    /// PlayGrowingAnimation.
    /// </summary>
    public void ResetShadow() {
        shadow.followParent = true;
        shadow.followBlitz = false;
        shadow.baseY = originalShadowY;

        shadow.enabled = true;
    }

    public void SetColor(Color color) {
        bodySprite.color = color;
    }

    /// <summary>
    /// time matters only when enabling, and the countdown in SoftUpdate turns blinking off again.
    /// Disabling stops it at once and leaves currentBlinkTime as it was.
    /// </summary>
    public void SetBlinkEnabled(bool enabled, float time = 0.0f) {
        bodyBlink.enabled = enabled;
        isBlinking = enabled;

        if (isBlinking) {
            currentBlinkTime = time;
        }
    }

    /// <summary>
    /// Affects only the body mesh; the shadow mesh keeps whatever state the last Play method gave
    /// it.
    /// </summary>
    public void SetVisible(bool visible) {
        bodyMesh.enabled = visible;
    }

    /// <summary>
    /// Pauses only the body animator; SoftUpdate is not affected by this flag.
    /// </summary>
    public void PauseAllAnimations() {
        bodyAnimator.Pause();
        isPaused = true;
    }

    public void ResumeAllAnimations() {
        bodyAnimator.Resume();
        isPaused = false;
    }
}
