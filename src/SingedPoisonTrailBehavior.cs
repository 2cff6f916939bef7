/*
 * Sweeps a poison trail across lanes. On enable, the object is sent to the lane next to the
 * player's, on the side opposite the player's last move. When it arrives, it is driven to an end
 * lane over the trail's duration while the particle trail plays. During that sweep, SoftUpdate
 * holds new particles at the emitter briefly and spawns numHitBoxes pooled hit boxes spaced evenly
 * over the trail duration, each set up to resize itself from the trail. Once the trail duration,
 * particle lifetime and an extra wait have all passed, it asks the boss manager for a new action
 * and disables itself, which stops the trail and restores the lane-move duration.
 */
using UnityEngine;

public class SingedPoisonTrailBehavior : MonoBehaviour {
    public int numHitBoxes;
    public float timeToWaitAfterTrailDisable;

    private Transform myTransform;
    private Transform trailTransform;
    private ParticleSystem trail;
    private MoveToLaneBehavior moveToLane;
    /// <summary>
    /// Read in Awake so that OnDisable can put it back after OnDestLaneArrival overwrites the move
    /// duration with the trail's duration.
    /// </summary>
    private float originalMoveDuration;
    private GameObjectPool hitBoxPool;

    private Transform playerTransform;
    private PlayerMovementBehavior playerMovement;

    private float currentTime;
    private bool hasStartedSystem;

    private int startLane, endLane;
    private int numHitBoxesMade;

    private int minLane;
    private int maxLane;

    void Awake() {
        myTransform = transform;
        trailTransform = myTransform.Find("sprites/poison trail");
        trail = trailTransform.GetComponent<ParticleSystem>();
        moveToLane = GetComponent<MoveToLaneBehavior>();
        originalMoveDuration = moveToLane.timeToArriveAtDestinationLane;
        hitBoxPool = PrefabManager.instance.ObjectPool("singedPoisonTrailHitBox");

        playerTransform = ChampionManager.instance.playerTransform;
        playerMovement = playerTransform.GetComponent<PlayerMovementBehavior>();

        // Only stops the trail if it is playing; hasStartedSystem is reset in OnEnable, not here.
        SetSystem(false);
    }

    void OnEnable() {
        currentTime = 0;
        // SoftUpdate does nothing until OnDestLaneArrival starts the trail and sets this flag.
        hasStartedSystem = false;

        int playerLane = LaneManager.instance.ClosestLaneIndexToObject(ChampionManager.instance.playerTransform);

        minLane = 1;
        maxLane = 5;

        GameObject[] handySigns = GameObject.FindGameObjectsWithTag("underConstructionSign");
        // Any object tagged "underConstructionSign" in the scene raises the lowest usable lane
        // from 1 to 2.
        if (handySigns.Length > 0) {
            minLane = 2;
        }

        // Steps one lane away from the player, against the last direction moved, then clamps to
        // the lane range. For example, player in lane 3 last moving up gives 2 and moving down
        // gives 4; player in lane 1 moving up gives 0, clamped to 1 (or to 2 when a sign exists).
        startLane = Mathf.Clamp((playerLane + 1 * (playerMovement.lastDirectionWasUp ? -1 : 1)), minLane, maxLane);

        moveToLane.currentLane = startLane;
        moveToLane.forceMovement = true;
        moveToLane.overrideJump = true;
        moveToLane.overrideAdjustZ = true;
        // Unsubscribed inside OnDestLaneArrival, so the handler runs once per arrival at the start
        // lane.
        moveToLane.OnArrival += new MoveToLaneBehavior.EventHandler(OnDestLaneArrival);

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));

        if (trail != null) {
            SetSystem(false);
        }

        if (moveToLane != null) {
            moveToLane.timeToArriveAtDestinationLane = originalMoveDuration;
        }
    }

    void OnDestLaneArrival(GameObject e) {
        // Removing a newly built delegate works because delegates compare equal by target and
        // method.
        moveToLane.OnArrival -= new MoveToLaneBehavior.EventHandler(OnDestLaneArrival);

        // Start lane 2 sweeps to 4, 4 sweeps to 2, and 3 sweeps to the outermost lane in the last
        // move direction; lanes 1 and 5 (the default case) sweep to the middle lane 3.
        switch (startLane) {
            case 2:
                endLane = 4;
            break;

            case 3:
                endLane = playerMovement.lastDirectionWasUp ? minLane : maxLane;
            break;

            case 4:
                endLane = 2;
            break;

            default:
                endLane = 3;
            break;
        }

        // Makes the lane move last exactly as long as the trail emits, so the emitted trail
        // stretches from the start lane to the end lane.
        moveToLane.timeToArriveAtDestinationLane = trail.duration;
        moveToLane.currentLane = endLane;
        moveToLane.overrideAdjustZ = true;
        SetSystem(true);
    }

    void SoftUpdate(GameObject dispatcher) {
        if (hasStartedSystem) {
            currentTime += Time.deltaTime;

            // Snapshots the live particles each frame; after editing, they are written back with
            // SetParticles.
            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[trail.particleCount];
            trail.GetParticles(particles);

            for (int i = 0; i < particles.Length; i++) {
                // For the first 0.15 s of the sweep, every particle is held at the emitter's
                // position.
                if (currentTime < 0.15f) {
                    particles[i].position = trailTransform.position;
                }
            }

            trail.SetParticles(particles, particles.Length);

            // Hit box n spawns once currentTime reaches (n + 0.5) × duration / numHitBoxes, and at
            // most one spawns per frame. For example, a duration of 2 with 4 boxes spawns them at
            // 0.25, 0.75, 1.25 and 1.75.
            if (numHitBoxesMade < numHitBoxes && currentTime >= (numHitBoxesMade + 0.5f) * (trail.duration / numHitBoxes)) {
                GameObject hitBox = hitBoxPool.Spawn(Vector3.zero, Quaternion.identity);
                hitBox.transform.position = trailTransform.position;

                Rigidbody hitBoxRigidbody = hitBox.GetComponent<Rigidbody>();
                // The hit box drifts with the velocity of the first particle in this frame's
                // snapshot.
                hitBoxRigidbody.velocity = particles[0].velocity;

                UnspawnAfterTimeBehavior unspawn = hitBox.GetComponent<UnspawnAfterTimeBehavior>();
                // Disabling and re-enabling makes the component's OnEnable run again, so it picks
                // up the new lifetime.
                unspawn.enabled = false;
                unspawn.time = trail.startLifetime;
                unspawn.enabled = true;

                SingedPoisonTrailHitBoxExpansionBehavior expansion = hitBox.GetComponent<SingedPoisonTrailHitBoxExpansionBehavior>();
                // Fields are set while disabled because the expansion component's OnEnable
                // immediately reads trail to size the box.
                expansion.enabled = false;
                // Staggers the resize interval: box n checks every timeBetweenChecks + 0.02 × n
                // seconds.
                expansion.checkOffset = 0.02f * numHitBoxesMade;
                expansion.trail = trail;
                // Upward when the end lane index is lower than the start lane index.
                expansion.isTravellingUpwards = endLane < startLane;
                expansion.enabled = true;

                numHitBoxesMade++;
            }

            // Ends after emission, plus the time the last particles live, plus an extra wait. For
            // example, 2 + 1 + 0.5 ends at 3.5 s.
            if (currentTime >= trail.duration + trail.startLifetime + timeToWaitAfterTrailDisable) {
                SingedBossManager.instance.SetNewAction();
                // Disabling runs OnDisable, which stops the trail and restores
                // originalMoveDuration.
                enabled = false;
            }
        }
    }

    void SetSystem(bool start) {
        if (start) {
            // Clearing around Stop and Play leaves no particles from an earlier run in the new
            // trail.
            trail.Clear();
            trail.Stop();
            trail.Clear();
            trail.enableEmission = true;
            trail.Play();
            trail.Clear();
            hasStartedSystem = true;
            // The hit box count restarts only when a sweep starts.
            numHitBoxesMade = 0;
            BPRSoundManager.instance.PlaySound(Constants.instance.SINGED_POISON_TRAIL_SOUND, 0.125f);
        } else {
            // The trail sound is stopped only when a running trail is stopped.
            if (!trail.isStopped) {
                trail.Stop();
                BPRSoundManager.instance.StopSound(Constants.instance.SINGED_POISON_TRAIL_SOUND);
            }
        }
    }
}
