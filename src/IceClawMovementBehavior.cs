/*
 * Drives one ice claw through a fixed sequence of timed stages: wait, rise, tilt over, stretch
 * across the screen, pause, shrink back, tilt upright, sink, then hand its parent object back to
 * the "iceClaw" pool. Each stage is guarded by a boolean that flips when the stage ends, and
 * currentTime restarts at zero, so each SoftUpdate tick runs exactly one stage. OnEnable clears
 * every flag and disables the hit box, so a pooled claw replays the whole sequence each time it is
 * spawned. Ticks come from the soft-pause handler, registered on enable and removed on disable.
 */
using UnityEngine;

public class IceClawMovementBehavior : MonoBehaviour {
    public float timeToWaitBeforeRising;
    public float timeToRise;
    public float timeToWaitBeforeAdvancing;
    public float timeToAdvanceAcrossScreen;
    public float timeToWaitBeforeRetreating;
    public float timeToRetreat;
    public float timeToWaitBeforeSinking;
    public float timeToSink;
    public float modifier;

    public AnimationCurve advanceCurve;
    public AnimationCurve retreatCurve;

    private Transform myTransform;
    private Transform spriteTransform;
    private tk2dSprite sprite;
    private BoxCollider box;

    /// <summary>
    /// Seconds spent in the current stage; reset to zero at each stage change, so time past a
    /// threshold is not carried into the next stage.
    /// </summary>
    private float currentTime;
    private bool hasWaitedToRise;
    private bool hasRisen;
    private bool hasWaitedToAdvance;
    private bool hasAdvancedAcrossScreen;
    private bool hasWaitedToRetreat;
    private bool hasRetreated;
    private bool hasWaitedToSink;
    private bool hasSunk;

    private GameObjectPool pool;

    /***************************************/
    #region Initialization Methods

    void Awake() {
        myTransform = transform;
        // Awake expects a child named "sprite" carrying a tk2dSprite; scaling acts on that child
        // while the root's rotation turns the whole claw.
        spriteTransform = myTransform.FindChild("sprite");
        sprite = spriteTransform.GetComponent<tk2dSprite>();
        box = GetComponent<BoxCollider>();

        pool = PrefabManager.instance.ObjectPool("iceClaw");
    }

    void OnEnable() {
        currentTime = 0;
        hasWaitedToRise = false;
        hasRisen = false;
        hasWaitedToAdvance = false;
        hasAdvancedAcrossScreen = false;
        hasWaitedToRetreat = false;
        hasRetreated = false;
        hasWaitedToSink = false;
        hasSunk = false;
        // The claw can only collide during the advance stage.
        box.enabled = false;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    #endregion

    /***************************************/
    #region Loop

    void SoftUpdate(GameObject dispatcher) {
        currentTime += Time.deltaTime;

        if(!hasWaitedToRise) {
            if(currentTime >= timeToWaitBeforeRising) {
                hasWaitedToRise = true;

                currentTime = 0;
            }
        } else if(!hasRisen) {
            // Mathf.Lerp clamps its ratio to 0..1, so the tick that overshoots timeToRise still
            // lands on the end values (scale 0.5, centre 0.075, size 0.375) that the advance stage
            // starts from.
            float ratio = currentTime / timeToRise;

            sprite.scale = new Vector3(sprite.scale.x, Mathf.Lerp(0.1f, 0.5f, ratio), sprite.scale.z);
            box.center = new Vector3(box.center.x, Mathf.Lerp(-0.035f, 0.075f, ratio), box.center.z);
            box.size = new Vector3(box.size.x, Mathf.Lerp(0.075f, 0.375f, ratio), box.size.z);

            if(currentTime >= timeToRise) {
                hasRisen = true;

                currentTime = 0;
            }
        } else if(!hasWaitedToAdvance) {
            // The lerp runs only while time is under the wait, so its ratio never reaches 1; the
            // else branch snaps to exactly 90° and the final sprite offset.
            if(currentTime < timeToWaitBeforeAdvancing) {
                float ratio = currentTime / timeToWaitBeforeAdvancing;

                myTransform.eulerAngles = new Vector3(0, 0, Mathf.Lerp(0, 90, ratio));
                spriteTransform.localPosition = new Vector3(spriteTransform.localPosition.x, Mathf.Lerp(-0.07f, -0.125f, ratio), spriteTransform.localPosition.z);
            } else {
                myTransform.eulerAngles = new Vector3(0, 0, 90);
                spriteTransform.localPosition = new Vector3(spriteTransform.localPosition.x, -0.125f, spriteTransform.localPosition.z);

                hasWaitedToAdvance = true;

                currentTime = 0;
            }
        } else if(!hasAdvancedAcrossScreen) {
            box.enabled = true;

            float ratio = currentTime / timeToAdvanceAcrossScreen;
            // These linear maps continue from the risen state: logMatch 0 gives scale 0.5, centre
            // 0.075, size 0.375, and logMatch 1 gives 3, 1.05 and 2.25.
            float logMatch = advanceCurve.Evaluate(ratio);

            sprite.scale = new Vector3(sprite.scale.x, 2.5f * logMatch + 0.5f, sprite.scale.z);
            box.center = new Vector3(box.center.x, 0.97499996f * logMatch + 0.075f, box.center.z);
            box.size = new Vector3(box.size.x, 1.875f * logMatch + 0.375f, box.size.z);

            if(currentTime >= timeToAdvanceAcrossScreen) {
                hasAdvancedAcrossScreen = true;

                currentTime = 0;
            }
        } else if(!hasWaitedToRetreat) {
            box.enabled = false;

            if(currentTime >= timeToWaitBeforeRetreating) {
                hasWaitedToRetreat = true;

                currentTime = 0;
            }
        } else if(!hasRetreated) {
            float ratio = currentTime / timeToAdvanceAcrossScreen;
            float logMatch = retreatCurve.Evaluate(ratio);

            // These maps run the advance backwards: logMatch 0 starts at 3, 1.05 and 2.25, and
            // logMatch 1 returns to 0.5, 0.075 and 0.375, where sinking begins.
            sprite.scale = new Vector3(sprite.scale.x, -2.5f * logMatch + 3f, sprite.scale.z);
            box.center = new Vector3(box.center.x, -0.97499996f * logMatch + 1.05f, box.center.z);
            box.size = new Vector3(box.size.x, -1.875f * logMatch + 2.25f, box.size.z);

            if(currentTime >= timeToRetreat) {
                hasRetreated = true;

                currentTime = 0;
            }
        } else if(!hasWaitedToSink) {
            // Mirrors the tilt before advancing, turning back from 90° to upright and then
            // snapping to the exact end values.
            if(currentTime < timeToWaitBeforeSinking) {
                float ratio = currentTime / timeToWaitBeforeSinking;

                myTransform.eulerAngles = new Vector3(0, 0, Mathf.Lerp(90, 0, ratio));
                spriteTransform.localPosition = new Vector3(spriteTransform.localPosition.x, Mathf.Lerp(-0.125f, -0.07f, ratio), spriteTransform.localPosition.z);
            } else {
                myTransform.eulerAngles = new Vector3(0, 0, 0);
                spriteTransform.localPosition = new Vector3(spriteTransform.localPosition.x, -0.07f, spriteTransform.localPosition.z);

                hasWaitedToSink = true;

                currentTime = 0;
            }
        } else if(!hasSunk) {
            float ratio = currentTime / timeToSink;

            sprite.scale = new Vector3(sprite.scale.x, Mathf.Lerp(0.5f, 0.1f, ratio), sprite.scale.z);
            box.center = new Vector3(box.center.x, Mathf.Lerp(0.075f, -0.035f, ratio), box.center.z);
            box.size = new Vector3(box.size.x, Mathf.Lerp(0.375f, 0.075f, ratio), box.size.z);
        
            if(currentTime >= timeToSink) {
                hasSunk = true;

                currentTime = 0;
            }
        } else {
            // The pool holds the parent object, so the whole claw hierarchy goes back to it.
            pool.Unspawn(myTransform.parent.gameObject);
        }
    }

    #endregion
}
