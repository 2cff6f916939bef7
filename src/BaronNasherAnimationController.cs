/*
 * Animates a boss built from separate sprite parts: body, head, small head, legs and butt, plus an
 * acid-charge overlay on the head, each with its own tk2d animator. Fight code calls the public
 * Play methods, which switch the parts to matching clips and turn blinking off. Several of them
 * attach one-shot AnimationCompleted handlers that chain to the next clip or hand control back to
 * other behaviours. Each late soft update counts down the red-flash and blink timers, and when a
 * blink ends it either explodes the small head or advances the fight. It then repositions the
 * head, small head and legs from tables keyed on the body's current frame. Awake must run before
 * OnEnable, which resets state and starts the run cycle.
 */
using UnityEngine;

public class BaronNasherAnimationController : MonoBehaviour {
    /// <summary>
    /// Set in Awake with no check, so if several of these exist the one awakened last is what
    /// instance returns.
    /// </summary>
    private static BaronNasherAnimationController mInstance;
    public static BaronNasherAnimationController instance {
        get { return mInstance; }
    }

    /// <summary>
    /// Set only by PauseAllAnimations and ResumeAllAnimations; nothing in this class reads it.
    /// </summary>
    [HideInInspector]
    public bool isPaused;
    /// <summary>
    /// True from SetBlinkEnabled(true) until the blink timer runs out in SoftUpdate; that expiry is
    /// what moves the fight on after a big hit.
    /// </summary>
    [HideInInspector]
    public bool isBlinking;
    /// <summary>
    /// Durations in seconds, counted down by Time.deltaTime in SoftUpdate.
    /// </summary>
    public float timeToFlashRedOnSmallHit;
    public float timeToFlashRedOnBigHit;
    public float timeToBlinkOnBigHit;
    /// <summary>
    /// Copied into the blink components only once, in Awake, so changing it later at runtime has no
    /// effect on them.
    /// </summary>
    public float timeBetweenBlinks;
    
    private Transform body;
    private Transform head;
    private Transform smallHead;
    private Transform legs;
    private Transform butt;
    /// <summary>
    /// Public, but Awake overwrites it with the child found under the head.
    /// </summary>
    public Transform acidCharge;

    private MeshRenderer bodyMesh;
    private MeshRenderer headMesh;
    private MeshRenderer smallHeadMesh;
    private MeshRenderer legsMesh;
    private MeshRenderer buttMesh;
    private MeshRenderer acidChargeMesh;

    private tk2dSprite bodySprite;
    private tk2dSprite headSprite;
    private tk2dSprite smallHeadSprite;
    private tk2dSprite legsSprite;
    private tk2dSprite buttSprite;
    private tk2dSprite acidChargeSprite;

    private tk2dSpriteAnimator bodyAnimator;
    private tk2dSpriteAnimator headAnimator;
    private tk2dSpriteAnimator smallHeadAnimator;
    private tk2dSpriteAnimator legsAnimator;
    private tk2dSpriteAnimator buttAnimator;
    private tk2dSpriteAnimator acidChargeAnimator;

    private BlinkBehavior bodyBlink;
    private BlinkBehavior headBlink;
    private BlinkBehavior smallHeadBlink;
    private BlinkBehavior legsBlink;
    private BlinkBehavior buttBlink;

    /// <summary>
    /// Holds the speed seen on the previous soft update so a change can be detected.
    /// </summary>
    private float lastGameSpeed;
    private float currentRedTime;
    private float currentBlinkTime;

    /// <summary>
    /// Guards the red countdown; while false, currentRedTime is ignored.
    /// </summary>
    private bool shouldBeRed = false;

    /// <summary>
    /// Caches every part's renderer, sprite, animator and blink component by child name. A child
    /// with a different name makes FindChild return null, and the GetComponent call after it
    /// throws.
    /// </summary>
    void Awake() {
        mInstance = this;

        Transform sprites = transform.FindChild("sprites");

        body = sprites.FindChild("body");
        bodyMesh = body.GetComponent<MeshRenderer>();
        bodySprite = body.GetComponent<tk2dSprite>();
        bodyAnimator = body.GetComponent<tk2dSpriteAnimator>();
        bodyBlink = body.GetComponent<BlinkBehavior>();

        head = sprites.FindChild("head");
        headMesh = head.GetComponent<MeshRenderer>();
        headSprite = head.GetComponent<tk2dSprite>();
        headAnimator = head.GetComponent<tk2dSpriteAnimator>();
        headBlink = head.GetComponent<BlinkBehavior>();

        smallHead = sprites.FindChild("small head");
        smallHeadMesh = smallHead.GetComponent<MeshRenderer>();
        smallHeadSprite = smallHead.GetComponent<tk2dSprite>();
        smallHeadAnimator = smallHead.GetComponent<tk2dSpriteAnimator>();
        smallHeadBlink = smallHead.GetComponent<BlinkBehavior>();

        legs = sprites.FindChild("legs");
        legsMesh = legs.GetComponent<MeshRenderer>();
        legsSprite = legs.GetComponent<tk2dSprite>();
        legsAnimator = legs.GetComponent<tk2dSpriteAnimator>();
        legsBlink = legs.GetComponent<BlinkBehavior>();

        butt = sprites.FindChild("butt");
        buttMesh = butt.GetComponent<MeshRenderer>();
        buttSprite = butt.GetComponent<tk2dSprite>();
        buttAnimator = butt.GetComponent<tk2dSpriteAnimator>();
        buttBlink = butt.GetComponent<BlinkBehavior>();

        // The acid charge is looked up under the head, not under sprites, so it moves with the
        // head's per-frame offset.
        acidCharge = head.FindChild("acid charge");
        acidChargeMesh = acidCharge.GetComponent<MeshRenderer>();
        acidChargeSprite = acidCharge.GetComponent<tk2dSprite>();
        acidChargeAnimator = acidCharge.GetComponent<tk2dSpriteAnimator>();

        bodyBlink.timeBetweenBlinks = timeBetweenBlinks;
        headBlink.timeBetweenBlinks = timeBetweenBlinks;
        smallHeadBlink.timeBetweenBlinks = timeBetweenBlinks;
        legsBlink.timeBetweenBlinks = timeBetweenBlinks;
    }

    /// <summary>
    /// Resets all state so a re-enabled boss starts clean. The small head's alpha goes back to 1
    /// because PlayDestroySmallHeadAnimation hides it by setting alpha to 0.
    /// </summary>
    void OnEnable() {
        isPaused = false;
        isBlinking = false;
        shouldBeRed = false;
        smallHeadDestroyed = false;
        smallHeadSprite.color = new Color(1, 1, 1, 1);
        PlayRunningAnimation();
        // SoftUpdate is driven by SoftPauseScript's late soft update, not by Unity's Update.
        // OnDisable removes the same delegate, so each enable registers it once.
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
    }

    void SoftUpdate(GameObject dispatcher) {
        if (SpeedManager.instance.currentSpeed != lastGameSpeed) {
            UpdateFPS(20);
        }
        lastGameSpeed = SpeedManager.instance.currentSpeed;

        // Example: with timeToFlashRedOnSmallHit at 0.2, the tint stays red until about 0.2
        // seconds of frame time have passed, then returns to white.
        if (shouldBeRed) {
            currentRedTime -= Time.deltaTime;
            if (currentRedTime <= 0) {
                SetColor(Color.white);
                shouldBeRed = false;
            }
        }

        // SetBlinkEnabled(false) clears isBlinking, so this expiry branch runs once per blink.
        if (isBlinking) {
            currentBlinkTime -= Time.deltaTime;
            if (currentBlinkTime <= 0) {
                SetBlinkEnabled(false);

                // With health at zero and the small head still present, the fight is not advanced
                // here. The explosion's unspawn callback calls AdvanceFight later, through
                // OnSmallHeadExplosionComplete.
                if (!smallHeadDestroyed && BaronNasherBossManager.instance.currentHealth <= 0) {
                    PlayDestroySmallHeadAnimation();
                    BPRSoundManager.instance.PlaySound(Constants.instance.BARON_EATING_CHAMPION_SOUND);
                } else {
                    AdvanceFight();
                }
            }
        }

        // head position is based on body frame
        float headX = 0;
        float headY = 0;

        // During eat, internal punch and explode clips the head stays at local (0, 0). Otherwise
        // the table mirrors around frame 8: 1 and 15 share a value, 2 and 14, and so on. For
        // example, frame 9 uses the frame 7 offset (0.3439134, 0.1814801). A frame outside 0–15
        // matches no case and also leaves (0, 0).
        if (!headAnimator.CurrentClip.name.Contains("eat") && !headAnimator.CurrentClip.name.Contains("internal") && !headAnimator.CurrentClip.name.Contains("explo")) {
            switch (bodyAnimator.CurrentFrame) {
                case 0: {
                    headX = 0.03114090f;
                    headY = 0.2565903f;
                    break;
                }
                case 1:
                case 15: {
                    headX = 0.06169619f;
                    headY = 0.2565903f;
                    break;
                }
                case 2:
                case 14: {
                    headX = 0.09396105f;
                    headY = 0.2443682f;
                    break;
                }
                case 3:
                case 13: {
                    headX = 0.1373385f;
                    headY = 0.2368893f;
                    break;
                }
                case 4:
                case 12: {
                    headX = 0.1689162f;
                    headY = 0.2185883f;
                    break;
                }
                case 5:
                case 11: {
                    headX = 0.2124899f;
                    headY = 0.1882187f;
                    break;
                }
                case 6:
                case 10: {
                    headX = 0.2748843f;
                    headY = 0.1876844f;
                    break;
                }
                case 7:
                case 9: {
                    headX = 0.3439134f;
                    headY = 0.1814801f;
                    break;
                }
                case 8: {
                    headX = 0.4312093f;
                    headY = 0.1688478f;
                    break;
                }
            }
        }

        // sub head position is also based on body frame
        float smallHeadX = 0;
        // Only the running-legs branch below sets these, so in the stopped and exploding cases the
        // small head sits at (0, 0).
        float smallHeadY = 0;

        // finally, legs position is based on body frame as well
        float legsX = 0;
        float legsY = 0;

        // The legs clip name picks the table. Any name containing "stopped" gets one fixed offset,
        // and it is checked before the explosion end clip.
        if (legsAnimator.CurrentClip.name.Contains("stopped")) {
            legsX = -0.5560548f;
            legsY = -0.3377762f;
        } else if (legsAnimator.CurrentClip.name.Contains("explode_legs_end")) {
            // Keyed on the body frame even though the legs clip is being tested: frames 0, 1 and 2
            // step the legs downward, and every later frame uses the lowest value.
            switch (bodyAnimator.CurrentFrame) {
                case 0: {
                    legsX = -0.5064339f;
                    legsY = -0.3127984f;
                    break;
                }
                case 1: {
                    legsX = -0.5064339f;
                    legsY = -0.3377406f;
                    break;
                }
                case 2: {
                    legsX = -0.5064339f;
                    legsY = -0.3497982f;
                    break;
                }
                default: {
                    legsX = -0.5064339f;
                    legsY = -0.3676721f;
                    break;
                }
            }
        } else {
            // Covers the run and hit legs clips. It uses the same mirrored frame pairing as the
            // head table and sets the small head and the legs together.
            switch (bodyAnimator.CurrentFrame) {
                case 0: {
                    smallHeadX = -0.2188632f;
                    smallHeadY = 0.09361300f;
                    legsX = -0.2688012f;
                    legsY = -0.2810815f;
                    break;
                }
                case 1:
                case 15: {
                    smallHeadX = -0.18759200f;
                    smallHeadY = 0.08153096f;
                    legsX = -0.2688012f;
                    legsY = -0.2810815f;
                    break;
                }
                case 2:
                case 14: {
                    smallHeadX = -0.1688583f;
                    smallHeadY = 0.07450581f;
                    legsX = -0.2563120f;
                    legsY = -0.2810815f;
                    break;
                }
                case 3:
                case 13: {
                    smallHeadX = -0.1186506f;
                    smallHeadY = 0.06884891f;
                    legsX = -0.2439114f;
                    legsY = -0.2934821f;
                    break;
                }
                case 4:
                case 12: {
                    smallHeadX = -0.09380352f;
                    smallHeadY = 0.06879294f;
                    legsX = -0.2374307f;
                    legsY = -0.2934972f;
                    break;
                }
                case 5:
                case 11: {
                    smallHeadX = -0.03133976f;
                    smallHeadY = 0.05617273f;
                    legsX = -0.2253212f;
                    legsY = -0.2878461f;
                    break;
                }
                case 6:
                case 10: {
                    smallHeadX = 0.0003548251f;
                    smallHeadY = 0.03139642f;
                    legsX = -0.2000012f;
                    legsY = -0.2875445f;
                    break;
                }
                case 7:
                case 9: {
                    smallHeadX = 0.08766114f;
                    smallHeadY = 0.01881257f;
                    legsX = -0.1559418f;
                    legsY = -0.2870786f;
                    break;
                }
                case 8: {
                    smallHeadX = 0.1310154f;
                    smallHeadY = 0.00f;
                    legsX = -0.1563752f;
                    legsY = -0.2810104f;
                    break;
                }
            }
        }

        // The z of each part is kept, so the scene's layering survives. Because these positions
        // are written every soft update, any other code that moves these three transforms is
        // overwritten on the next call.
        head.localPosition = new Vector3(headX, headY, head.localPosition.z);
        smallHead.localPosition = new Vector3(smallHeadX, smallHeadY, smallHead.localPosition.z);
        legs.localPosition = new Vector3(legsX, legsY, legs.localPosition.z);
    }

    private void UpdateFPS(float desiredFPS = 20) {
    }

    /// <summary>
    /// Does nothing if the head is already in a run clip, unless overrideCheck is true. When the
    /// body is already running, the new clips start at the body's current clip time, so a restart
    /// does not snap the cycle back to the start.
    /// </summary>
    public void PlayRunningAnimation(bool overrideCheck = false, float framerateFactor = 1) {
        if (headAnimator.CurrentClip == null || (headAnimator.CurrentClip != null && (!headAnimator.CurrentClip.name.Contains("run") || overrideCheck))) {
            float time = bodyAnimator.CurrentClip == null || !bodyAnimator.CurrentClip.name.Contains("run") ? 0 : bodyAnimator.ClipTimeSeconds;
            float fps = 20;
            bodyMesh.enabled = true;
            headMesh.enabled = true;
            smallHeadMesh.enabled = true;
            legsMesh.enabled = true;
            buttMesh.enabled = true;
            acidChargeMesh.enabled = false;
            bodyAnimator.PlayFrom("run_body", time);
            headAnimator.PlayFrom("run_head", time);
            smallHeadAnimator.PlayFrom("run_small_head", time);
            legsAnimator.PlayFrom("run_legs", time);
            buttAnimator.PlayFrom("run_butt", time);
            bodyBlink.enabled = false;
            headBlink.enabled = false;
            smallHeadBlink.enabled = false;
            legsBlink.enabled = false;
            buttBlink.enabled = false;

            // The fps is stored on the current clip object and stays there until set again.
            // Example: framerateFactor 0.5 gives 10 fps. The clips are then played again from the
            // same time.
            bodyAnimator.CurrentClip.fps = fps * framerateFactor;
            headAnimator.CurrentClip.fps = fps * framerateFactor;
            smallHeadAnimator.CurrentClip.fps = fps * framerateFactor;
            legsAnimator.CurrentClip.fps = fps * framerateFactor;

            bodyAnimator.PlayFrom("run_body", time);
            headAnimator.PlayFrom("run_head", time);
            smallHeadAnimator.PlayFrom("run_small_head", time);
            legsAnimator.PlayFrom("run_legs", time);
        }

        // Called outside the guard, so it runs even when the running clips were left alone.
        UpdateFPS(20);
    }

    /// <summary>
    /// Freezes the head on the first frame of its run clip while the overlay plays its charge clip
    /// from the start.
    /// </summary>
    public void PlayChargingAcidAnimation() {
        headAnimator.PlayFromFrame("run_head", 0);
        headAnimator.Stop();
        acidChargeMesh.enabled = true;
        acidChargeAnimator.PlayFromFrame("acid_charge", 0);
    }

    /// <summary>
    /// Hides the overlay and restarts the head at the body's clip time, so its run frames line up
    /// with the body again.
    /// </summary>
    public void PlayAcidFiringAnimation() {
        acidChargeMesh.enabled = false;
        
        // just reset the head animation
         headAnimator.PlayFrom("run_head", bodyAnimator.ClipTimeSeconds);
    }

    /// <summary>
    /// A small hit only tints red and starts no blink, so the fight is not advanced through
    /// SoftUpdate's blink expiry.
    /// </summary>
    public void PlaySmallHitAnimation() {
        PlayHitAnimation();

        currentRedTime = timeToFlashRedOnSmallHit;
        shouldBeRed = true;
        SetColor(Color.red);
    }

    /// <summary>
    /// The blink must be enabled after PlayHitAnimation, because that method switches every blink
    /// component off. SetBlinkEnabled(true) with no time uses timeToBlinkOnBigHit.
    /// </summary>
    public void PlayBigHitAnimation() {
        PlayHitAnimation();

        currentRedTime = timeToFlashRedOnBigHit;
        shouldBeRed = true;
        SetBlinkEnabled(true);
        SetColor(Color.red);
    }

    /// <summary>
    /// Skips while the head is already in a hit clip, so the completion handler is not attached
    /// twice. The body and butt keep their current clips.
    /// </summary>
    private void PlayHitAnimation() {
        if (headAnimator.CurrentClip == null || (headAnimator.CurrentClip != null && !headAnimator.CurrentClip.name.Contains("hit"))) {
            int frame = 0;
            bodyMesh.enabled = true;
            headMesh.enabled = true;
            smallHeadMesh.enabled = true;
            legsMesh.enabled = true;
            buttMesh.enabled = true;
            acidChargeMesh.enabled = false;
            headAnimator.PlayFromFrame("hit_head", frame);
            headAnimator.AnimationCompleted += OnHitAnimationComplete;
            smallHeadAnimator.PlayFromFrame("hit_small_head", frame);
            legsAnimator.PlayFromFrame("hit_legs", frame);
            bodyBlink.enabled = false;
            headBlink.enabled = false;
            smallHeadBlink.enabled = false;
            legsBlink.enabled = false;
            buttBlink.enabled = false;
        }

        UpdateFPS(20);
    }

    /// <summary>
    /// Detaches itself first so it fires once. The name check makes only a hit clip return the boss
    /// to running.
    /// </summary>
    void OnHitAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        headAnimator.AnimationCompleted -= OnHitAnimationComplete;
        if (clip.name.Contains("hit")) {
            PlayRunningAnimation();
        }
    }

    /// <summary>
    /// Reset in OnEnable. It makes PlayDestroySmallHeadAnimation act once per life.
    /// </summary>
    public bool smallHeadDestroyed;

    /// <summary>
    /// The small head is hidden by alpha rather than by disabling its renderer; SetColor keeps
    /// alpha, so later tints do not bring it back. The explosion comes from a pool, is shifted by
    /// -3 on z, follows the small head and reports its unspawn back here.
    /// </summary>
    public void PlayDestroySmallHeadAnimation() {
        if (!smallHeadDestroyed) {
            smallHeadDestroyed = true;
            smallHeadSprite.color = new Color(1, 1, 1, 0);
            GameObject explosion = PrefabManager.instance.ObjectPool("baronNasherSmallHeadExplosion").Spawn(smallHead.position, Quaternion.identity, Vector3.zero);
            explosion.transform.Translate(0, 0, -3);
            FollowTargetScript explosionFTS = explosion.GetComponent<FollowTargetScript>();
            explosionFTS.target = smallHead;
            explosionFTS.enabled = true;
            UnspawnAfterAnimationCompleteBehavior explosionUAACB = explosion.GetComponent<UnspawnAfterAnimationCompleteBehavior>();
            explosionUAACB.OnUnspawn += OnSmallHeadExplosionComplete;
            explosionUAACB.enabled = true;
            PowerupManager.instance.enabled = true;
        }
    }

    /// <summary>
    /// The handler is removed before the pooled explosion is reused, so a later spawn does not call
    /// AdvanceFight again through this subscription.
    /// </summary>
    void OnSmallHeadExplosionComplete(GameObject l_hit) {
        l_hit.GetComponent<UnspawnAfterAnimationCompleteBehavior>().OnUnspawn -= OnSmallHeadExplosionComplete;
        AdvanceFight();
    }

    /// <summary>
    /// Skips while the head is already in an eat clip. The body and head each get a completion
    /// handler: the head chains into a per-champion clip, and the body's handler restores the legs.
    /// </summary>
    public void PlayEatingChampionAnimation() {
        if (headAnimator.CurrentClip == null || (headAnimator.CurrentClip != null && !headAnimator.CurrentClip.name.Contains("eat"))) {
            float time = 0;
            bodyMesh.enabled = true;
            headMesh.enabled = true;
            smallHeadMesh.enabled = true;
            legsMesh.enabled = true;
            buttMesh.enabled = true;
            acidChargeMesh.enabled = false;
            bodyAnimator.PlayFrom("eat_body", time);
            bodyAnimator.AnimationCompleted += OnEatBodyAnimationComplete;
            smallHeadAnimator.PlayFrom("run_small_head", time);
            legsAnimator.PlayFrom("run_legs", time);
            headAnimator.PlayFrom("eat_head_start", time);
            headAnimator.AnimationCompleted += OnEatHeadStartAnimationComplete;
            bodyBlink.enabled = false;
            headBlink.enabled = false;
            smallHeadBlink.enabled = false;
            legsBlink.enabled = false;
            buttBlink.enabled = false;
        }

        UpdateFPS(20);
    }

    /// <summary>
    /// The clip is chosen by appending the current player's GameObject name, so a clip with that
    /// exact suffix must exist. The player is hidden as the head starts that clip.
    /// </summary>
    void OnEatHeadStartAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        headAnimator.AnimationCompleted -= OnEatHeadStartAnimationComplete;
        headAnimator.PlayFrom("eat_head_" + ChampionManager.instance.player.name, 0);
        PlayerAnimationController.instance.SetVisible(false);
        GameObject hole = GameObject.FindGameObjectWithTag("nautilusGameOverHole");
        if (hole != null) {
            // Unity appends "(Clone)" to instantiated objects, so it is stripped to get the pool
            // name. If no object has the tag, nothing is unspawned.
            PrefabManager.instance.ObjectPool(hole.name.Replace("(Clone)", string.Empty)).Unspawn(hole);
        }
    }

    /// <summary>
    /// Replays the legs from their current clip time after setting their clip to 20 fps.
    /// </summary>
    void OnEatBodyAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        bodyAnimator.AnimationCompleted -= OnEatBodyAnimationComplete;
        
        // after head eating back, resume normal leg speed
        legsAnimator.CurrentClip.fps = 20;
        legsAnimator.PlayFrom("run_legs", legsAnimator.ClipTimeSeconds);
    }

    /// <summary>
    /// Has no guard, unlike the other Play methods, so each call attaches another completion
    /// handler. The legs keep whatever clip they had.
    /// </summary>
    public void PlayInternalPunchAnimation() {
        bodyMesh.enabled = true;
        headMesh.enabled = true;
        smallHeadMesh.enabled = true;
        legsMesh.enabled = true;
        buttMesh.enabled = true;
        acidChargeMesh.enabled = false;
        bodyAnimator.PlayFrom("internal_punch_body", 0);
        headAnimator.PlayFrom("internal_punch_head", 0);
        headAnimator.AnimationCompleted += OnInternalPunchAnimationComplete;
        bodyBlink.enabled = false;
        headBlink.enabled = false;
        smallHeadBlink.enabled = false;
        legsBlink.enabled = false;
        buttBlink.enabled = false;

        UpdateFPS(20);
    }

    /// <summary>
    /// Runs once per subscription. It lets the player's break-out behaviour start accepting taps
    /// once the punch clip ends.
    /// </summary>
    void OnInternalPunchAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        headAnimator.AnimationCompleted -= OnInternalPunchAnimationComplete;
        ChampionManager.instance.player.GetComponent<BreakOutOfNasherBehavior>().isReadyForTaps = true;
    }

    /// <summary>
    /// Switching the legs to stopped_legs moves SoftUpdate to its fixed legs offset, and the
    /// "explo" head clip pins the head at (0, 0).
    /// </summary>
    public void PlayExplosionAnimation() {
        bodyMesh.enabled = true;
        headMesh.enabled = true;
        smallHeadMesh.enabled = true;
        legsMesh.enabled = true;
        buttMesh.enabled = true;
        acidChargeMesh.enabled = false;
        bodyAnimator.PlayFrom("explode_body", 0);
        bodyAnimator.AnimationCompleted += OnBodyExplosionAnimationComplete;
        headAnimator.PlayFrom("explode_head", 0);
        headAnimator.AnimationCompleted += OnHeadExplosionAnimationComplete;
        legsAnimator.Play("stopped_legs");
        bodyBlink.enabled = false;
        headBlink.enabled = false;
        smallHeadBlink.enabled = false;
        legsBlink.enabled = false;
        buttBlink.enabled = false;

        UpdateFPS(20);
    }

    /// <summary>
    /// Only detaches itself; finishing the head clip triggers nothing else.
    /// </summary>
    void OnHeadExplosionAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        headAnimator.AnimationCompleted -= OnHeadExplosionAnimationComplete;
    }

    /// <summary>
    /// The legs end clip switches SoftUpdate to the explosion legs table. The head is hidden, and
    /// the explosion sequence behaviour is then allowed to spawn its bits.
    /// </summary>
    void OnBodyExplosionAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        bodyAnimator.AnimationCompleted -= OnBodyExplosionAnimationComplete;
        bodyAnimator.Play("explode_body_end");
        legsAnimator.Play("explode_legs_end");
        buttAnimator.Play("explode_butt_end");
        headMesh.enabled = false;
        GetComponent<BaronNasherExplosionSequenceBehavior>().canMakeExplosionBits = true;
    }

    /// <summary>
    /// Tints all six parts but keeps each sprite's own alpha, so the small head hidden at alpha 0
    /// stays hidden.
    /// </summary>
    private void SetColor(Color color) {
        bodySprite.color = new Color(color.r, color.g, color.b, bodySprite.color.a);
        headSprite.color = new Color(color.r, color.g, color.b, headSprite.color.a);
        smallHeadSprite.color = new Color(color.r, color.g, color.b, smallHeadSprite.color.a);
        legsSprite.color = new Color(color.r, color.g, color.b, legsSprite.color.a);
        buttSprite.color = new Color(color.r, color.g, color.b, buttSprite.color.a);
        acidChargeSprite.color = new Color(color.r, color.g, color.b, acidChargeSprite.color.a);
    }

    /// <summary>
    /// A time of 0 means the default: for example, SetBlinkEnabled(true) blinks for
    /// timeToBlinkOnBigHit, while SetBlinkEnabled(true, 1.5f) blinks for 1.5 seconds. Disabling
    /// leaves currentBlinkTime unchanged, which is harmless because it is reset on the next enable.
    /// </summary>
    public void SetBlinkEnabled(bool enabled, float time = 0) {
        bodyBlink.enabled = enabled;
        headBlink.enabled = enabled;
        smallHeadBlink.enabled = enabled;
        legsBlink.enabled = enabled;
        buttBlink.enabled = enabled;

        isBlinking = enabled;
        if (isBlinking) {
            currentBlinkTime = time == 0 ? timeToBlinkOnBigHit : time;
        }
    }

    /// <summary>
    /// Pauses the body, head, small head and legs animators only; the butt and acid-charge
    /// animators keep playing.
    /// </summary>
    public void PauseAllAnimations() {
        bodyAnimator.Pause();
        headAnimator.Pause();
        smallHeadAnimator.Pause();
        legsAnimator.Pause();
        isPaused = true;
    }

    public void ResumeAllAnimations() {
        bodyAnimator.Resume();
        headAnimator.Resume();
        smallHeadAnimator.Resume();
        legsAnimator.Resume();
        isPaused = false;
    }

    /// <summary>
    /// Called after a big-hit blink or the small-head explosion. With health left, the boss manager
    /// picks its next action and clears isBeingHit. At zero or below, the boss manager is disabled
    /// and the eat-player behaviour is enabled.
    /// </summary>
    private void AdvanceFight() {
        if (BaronNasherBossManager.instance.currentHealth > 0) {
            BaronNasherBossManager.instance.SetNewAction();
            BaronNasherBossManager.instance.isBeingHit = false;
        } else {
            BaronNasherBossManager.instance.enabled = false;
            GetComponent<BaronNasherEatPlayerBehavior>().enabled = true;
        }
    }
}
