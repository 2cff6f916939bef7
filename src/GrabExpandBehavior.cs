/*
 * Moves the grab head outward. On enable it resets the head's position, meshes, chain, open-hand
 * sprite and collision components, then subscribes to FixedSoftUpdate. Each step moves the head
 * horizontally at a growing speed toward a reach limit set by the player's position, facing and
 * grab length. Once the head reaches the limit it waits out `timeToWaitAfterMiss`. A quarter of
 * the way into that wait it closes the hand and finishes collisions. When the wait ends it
 * disables itself and enables GrabRetractBehavior; EndSelf shortens that wait.
 */
using UnityEngine;

public class GrabExpandBehavior : MonoBehaviour {
    /// <summary>
    /// Copied into `timeToWaitAfterMiss` on each enable; the copy is the wait used once the head
    /// reaches full reach.
    /// </summary>
    public float originalTimeToWaitAfterMiss;
    [HideInInspector]
    public float timeToWaitAfterMiss;

    private Transform myTransform;
    private Transform topTransform;
    private Transform bottomTransform;
    private Transform playerTransform;
    private MeshRenderer mesh;
    private MeshRenderer backMesh;
    private GrabRetractBehavior retract;
    private float speed;
    private float initialSpeed;
    private float finalSpeed;
    private float acceleration;
    public tk2dSprite grab;
    public tk2dSprite backGrab;
    private GrabCollisionBehavior collision;
    private GrabCollisionBehavior topCollision;
    private GrabCollisionBehavior bottomCollision;
    private GrabChainScaleBehavior chain;
    /// <summary>
    /// Set when the head reaches its limit and counted down in fixed steps; EndSelf halves it.
    /// </summary>
    public float timeLeftToEnd;
    public bool hasStartedWaiting;
    private float originalYPosition;
    public bool grabFinished;

    void Awake() {
        myTransform = transform;
        playerTransform = myTransform.parent;
        // Thresh and arcade heads have separate front and back sprites; all other heads have one.
        if (playerTransform.name.Contains("thresh") || playerTransform.name.Contains("arcade")) {
            Transform front = myTransform.Find("sprite/front");
            Transform back = myTransform.Find("sprite/back");
            mesh = front.GetComponent<MeshRenderer>();
            backMesh = back.GetComponent<MeshRenderer>();
            grab = front.GetComponent<tk2dSprite>();
            backGrab = back.GetComponent<tk2dSprite>();
        } else {
            Transform t = myTransform.Find("sprite");
            mesh = t.GetComponent<MeshRenderer>();
            backMesh = null;
            grab = t.GetComponent<tk2dSprite>();
            backGrab = null;
        }
        // Nautilus uses two hit-box children in place of one collision component on the head; the
        // lookup of collisions below depends on these transforms.
        if (playerTransform.name.Contains("nautilus")) {
            topTransform = myTransform.Find("upper hit box");
            bottomTransform = myTransform.Find("lower hit box");
        }
        retract = GetComponent<GrabRetractBehavior>();
        // For example, with TIME_TO_SHOOT_GRAB at 0.5, totalDistance is 3, speed starts at 0.1875,
        // aims at 0.375, and acceleration is 0.375. Acceleration is added once per fixed step
        // without time scaling.
        float totalDistance = 1.5f / Constants.instance.TIME_TO_SHOOT_GRAB;
        initialSpeed = totalDistance / 16;
        finalSpeed = totalDistance / 8;
        acceleration = (finalSpeed - initialSpeed) / Constants.instance.TIME_TO_SHOOT_GRAB;
        if (!playerTransform.name.Contains("nautilus")) {
            collision = GetComponent<GrabCollisionBehavior>();
            topCollision = null;
            bottomCollision = null;
        } else {
            collision = null;
            topCollision = topTransform.GetComponent<GrabCollisionBehavior>();
            bottomCollision = bottomTransform.GetComponent<GrabCollisionBehavior>();
        }
        chain = playerTransform.Find("sprites/chain").GetComponent<GrabChainScaleBehavior>();
    }

    void OnEnable() {
        // Every shot starts from the same local slot that GrabRetractBehavior restores on disable.
        myTransform.localPosition = ControlsManager.originalGrabPosition;
        mesh.enabled = true;
        if (backMesh != null) {
            backMesh.enabled = true;
        }
        chain.enabled = true;
        grabFinished = false;
        if (playerTransform.name.Contains("blitz")) {
            string side = "blitz";
            if (playerTransform.name.Contains("piltover")) {
                side = "PB";
            } else if (playerTransform.name.Contains("definitelynot")) {
                side = "definitelynotblitz";
            } else if (playerTransform.name.Contains("goalkeeper")) {
                side = "goalkeeperblitz";
            } else if (playerTransform.name.Contains("rusty")) {
                side = "rustyblitz";
            } else if (playerTransform.name.Contains("arcade")) {
                side = "blitz";
            }
            // This produces names such as "PB-grab-hand-open", with "-front" added when a back
            // sprite exists.
            grab.SetSprite(string.Format("{0}-grab-hand-open{1}", side, backGrab != null ? "-front" : string.Empty));
            if (backGrab != null) {
                backGrab.SetSprite(string.Format("{0}-grab-hand-open-back", side));
            }
        } else if (playerTransform.name.Contains("nautilus")) {
            grab.SetSprite(string.Format("{0}naut-grab-anchor-out", playerTransform.name.Contains("astro") ? "astro" : string.Empty));
        }
        speed = initialSpeed;
        if (collision != null) {
            collision.Init();
        } else {
            topCollision.Init();
            bottomCollision.Init();
        }
        hasStartedWaiting = false;
        timeToWaitAfterMiss = originalTimeToWaitAfterMiss;
        // The head's y is captured here so it travels horizontally at a fixed height.
        originalYPosition = myTransform.position.y;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FixedSoftUpdate, SoftUpdate);
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FixedSoftUpdate, SoftUpdate);
    }

    void SoftUpdate(GameObject dispatcher) {
        if (hasStartedWaiting == false) {
            // The step is negative when the player faces left (negative localScale.x) and is
            // scaled by the upgrade speed factor.
            float xDist = speed * Time.fixedDeltaTime * playerTransform.localScale.x * UpgradeManager.instance.grabSpeedFactor;
            // The reach limit lies 1.1 × grabLength in the facing direction: a player at x 2
            // facing right with grabLength 1 gives 3.1.
            float finalOffset = playerTransform.position.x + (1.1f * playerTransform.localScale.x * UpgradeManager.instance.grabLength);
            // A step that would cross the limit is cut to land 0.001 past it, so the reach check
            // below always succeeds. For example, head at 3.0 with a step of 0.2 gives a step of
            // 0.101, landing at 3.101.
            if (finalOffset > myTransform.position.x && myTransform.position.x + xDist >= finalOffset) {
                xDist = finalOffset - myTransform.position.x + 0.001f;
            } else if (finalOffset < myTransform.position.x && myTransform.position.x + xDist <= finalOffset) {
                xDist = finalOffset - myTransform.position.x - 0.001f;
            }
            myTransform.position = new Vector3(myTransform.position.x + xDist, originalYPosition, myTransform.position.z);
            speed += acceleration;

            // `&&` binds tighter than `||`, so each facing direction is checked against its own
            // side of the limit.
            if (playerTransform.localScale.x > 0 && myTransform.position.x >= finalOffset ||
                    playerTransform.localScale.x < 0 && myTransform.position.x <= finalOffset) {
                timeLeftToEnd = timeToWaitAfterMiss;
                hasStartedWaiting = true;
            }
        } else {
            timeLeftToEnd -= Time.fixedDeltaTime;
            if (timeLeftToEnd <= 0) {
                enabled = false;
                retract.enabled = true;
            } else {
                // Fires once a quarter of the wait has passed: with a wait of 0.4, it fires when
                // 0.3 remains.
                if (grabFinished == false && timeLeftToEnd <= 3 * timeToWaitAfterMiss / 4) {
                    grabFinished = true;
                    if (playerTransform.name.Contains("blitz")) {
                        string side = "blitz";
                        if (playerTransform.name.Contains("piltover")) {
                            side = "PB";
                        } else if (playerTransform.name.Contains("definitelynot")) {
                            side = "definitelynotblitz";
                        } else if (playerTransform.name.Contains("goalkeeper")) {
                            side = "goalkeeperblitz";
                        } else if (playerTransform.name.Contains("rusty")) {
                            side = "rustyblitz";
                        } else if (playerTransform.name.Contains("arcade")) {
                            side = "blitz";
                        }
                        grab.SetSprite(string.Format("{0}-grab-hand-closed{1}", side, backGrab != null ? "-front" : string.Empty));
                        if (backGrab != null) {
                            backGrab.SetSprite(string.Format("{0}-grab-hand-closed-back", side));
                        }
                    }
                    if (collision != null) {
                        collision.FinishCollisions();
                    } else {
                        topCollision.FinishCollisions();
                        bottomCollision.FinishCollisions();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only matters during the wait; if it is called while the head is still moving, the countdown
    /// is overwritten when the head reaches its limit.
    /// </summary>
    public void EndSelf() {
        timeLeftToEnd /= 2;
    }
}
