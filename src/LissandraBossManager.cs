using UnityEngine;

/// <summary>
/// Schedules Lissandra's attacks phase by phase. Each phase is a list of actions: SetNewAction
/// picks the next one and a delay, SoftUpdate counts that delay down, and ExecuteAction enables the
/// matching attack behavior. The claw and shooting behaviors call SetNewAction again when they
/// finish, closing the loop. Phases are numbered from 1, and phases, numPorosToGrabPerPhase and
/// iceShotSpeedModifiers are indexed at currentPhase - 1. TakeHit advances a phase and leaves the
/// boss idle, while DecrementPhase steps back a phase and schedules at once.
/// </summary>
public class LissandraBossManager : BossAttackManager {
    /***************************************/
    #region Singleton Access

    private static LissandraBossManager mInstance = null;
    public static LissandraBossManager instance {
        get {
            return mInstance;
        }
    }

    #endregion

    public float timeBeforeNewPhase;
    public float timeBeforeOldPhase;
    public float timeBeforeSummon;
    public float timeBeforeIceBlast;
    public float timeBeforeIceClaw;
    public float timeBeforeBump;
    public float timeBeforeFreeze;
    public float timeBeforeCircle;
    public float timeBeforeFlashFreeze;
    public float timeBeforeFreezeGround;

    /// <summary>
    /// Like iceShotSpeedModifiers, indexed at currentPhase - 1, so each needs at least
    /// phases.Length entries.
    /// </summary>
    public int[] numPorosToGrabPerPhase;

    public LissandraActionPhase[] phases;
    public float[] iceShotSpeedModifiers;

    private LissandraSummonPorosBehavior summon;
    private LissandraShootingBehavior shoot;
    private LissandraClawBehavior claw;
    private LissandraBumpPlayerToMiddleBehavior bump;
    private LissandraMoveAroundPlayerBehavior circle;
    private LissandraFreezeGroundBehavior freezeGround;

    private LissandraMoveTowardsPlayerBehavior poroMovement;
    private LissandraCollisionBehavior collision;

    /// <summary>
    /// Index of the next action in the current phase; it advances as each action is scheduled and
    /// wraps to 0 at the end of the list.
    /// </summary>
    private int currentActionIndex;
    private Enums.LissandraActions nextAction;
    private float currentTime;
    /// <summary>
    /// Set by DecrementPhase so the next scheduled action waits timeBeforeOldPhase instead of the
    /// usual delay.
    /// </summary>
    private bool justDecremented;

    /***************************************/
    #region Initialization Methods

    void Awake() {
        mInstance = this;

        summon = GetComponent<LissandraSummonPorosBehavior>();
        shoot = GetComponent<LissandraShootingBehavior>();
        claw = GetComponent<LissandraClawBehavior>();
        bump = GetComponent<LissandraBumpPlayerToMiddleBehavior>();
        circle = GetComponent<LissandraMoveAroundPlayerBehavior>();
        freezeGround = GetComponent<LissandraFreezeGroundBehavior>();

        poroMovement = GetComponent<LissandraMoveTowardsPlayerBehavior>();
        collision = GetComponent<LissandraCollisionBehavior>();
    }

    void OnEnable() {
        mInstance = this;

        currentHealth = maxHealth;
        // Starting at 0 and incrementing lands on phase 1 and runs IncrementPhase's resets before
        // the first action is chosen.
        currentPhase = 0;
        IncrementPhase();

        SetNewAction();

        if(poroMovement != null) {
            poroMovement.enabled = true;
        }

        justDecremented = false;

        ControlsManager.StartInitialControlSequence();

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    #endregion

    /***************************************/
    #region Loop

    void SoftUpdate(GameObject dispatcher) {
        // None means nothing is scheduled, either between attacks or after a hit, so the timer
        // only runs while an action waits to fire.
        if(nextAction != Enums.LissandraActions.None) {
            currentTime -= Time.deltaTime;
            if(currentTime <= 0) {
                ExecuteAction();
            }
        }
    }

    #endregion

    /*****************************************/
    #region Boss Manager Methods

    public override void SetNewAction() {
        // Calls made while the manager is disabled are ignored, so attacks that finish after
        // teardown schedule nothing.
        if(enabled) {
            LissandraActionPhase phase = phases[currentPhase - 1];
            // On passing the end of the list it wraps to the start and counts a cycle.
            if(currentActionIndex >= phase.Length) {
                currentActionIndex = 0;
                
                numCyclesInPhase++;
                
                SetNewAction();
            } else {
                nextAction = phase[currentActionIndex];
                
                // Summon, bump and freeze-ground run only in the first cycle of a phase and are
                // skipped after that; a phase made only of them then stays idle.
                if(numCyclesInPhase > 0 && (nextAction == Enums.LissandraActions.SummonPoros || nextAction == Enums.LissandraActions.BumpBlitzToMiddle || nextAction == Enums.LissandraActions.FreezeGround)) {
                    // If the phase holds another kind of action, this one is skipped by recursing
                    // to the next index. The recursion ends because that other action is never
                    // skipped.
                    if(System.Array.Exists(phase.actions, action => action != Enums.LissandraActions.SummonPoros && action != Enums.LissandraActions.BumpBlitzToMiddle && action != Enums.LissandraActions.FreezeGround)) {
                        currentActionIndex++;
                        SetNewAction();   
                    } else {
                        nextAction = Enums.LissandraActions.None;
                    }
                } else {
                    // The delay depends on position. The first action of every cycle, including
                    // after a wrap, waits timeBeforeNewPhase, and right after a decrement it waits
                    // timeBeforeOldPhase. Any later action waits its own timer. For a phase
                    // [ShootIceShot, FireIceClaw], shoot waits timeBeforeNewPhase and the claw
                    // waits timeBeforeIceClaw. The index then reaches 2 and wraps, and shoot again
                    // waits timeBeforeNewPhase.
                    currentTime = timeBeforeNewPhase;
                    if(justDecremented) {
                        justDecremented = false;
                        currentTime = timeBeforeOldPhase;
                    } else if(currentActionIndex != 0) {
                        switch(nextAction) {
                            case Enums.LissandraActions.SummonPoros:
                                currentTime = timeBeforeSummon;
                                break;
                            case Enums.LissandraActions.ShootIceShot:
                                currentTime = timeBeforeIceBlast;
                                break;
                            case Enums.LissandraActions.FireIceClaw:
                                currentTime = timeBeforeIceClaw;
                                break;
                            case Enums.LissandraActions.BumpBlitzToMiddle:
                                currentTime = timeBeforeBump;
                                break;
                            case Enums.LissandraActions.FreezeScreen:
                                currentTime = timeBeforeFreeze;
                                break;
                            case Enums.LissandraActions.MoveAroundBlitz:
                                currentTime = timeBeforeCircle;
                                break;
                            case Enums.LissandraActions.FlashFreeze:
                                currentTime = timeBeforeFlashFreeze;
                                break;
                            case Enums.LissandraActions.FreezeGround:
                                currentTime = timeBeforeFreezeGround;
                                break;
                        }
                    }

                    if(nextAction != Enums.LissandraActions.BumpBlitzToMiddle) {
                        // Every scheduled action except the bump turns the collision box back on.
                        collision.ReenableBox();
                    }

                    currentActionIndex++;
                }
            }
        }
    }

    protected override void ExecuteAction() {
        if(nextAction != Enums.LissandraActions.None) {
            switch(nextAction) {
                case Enums.LissandraActions.SummonPoros:
                    summon.enabled = true;
                    break;
                case Enums.LissandraActions.ShootIceShot:
                    // Later cycles track the player for 4 seconds instead of 3, and phases after
                    // the first fire 3 shots instead of 2.
                    shoot.timeToTrack = numCyclesInPhase != 0 ? 4 : 3;
                    shoot.numTimesToShoot = currentPhase != 1 ? 3 : 2;
                    shoot.modifier = iceShotSpeedModifiers[currentPhase - 1];
                    shoot.enabled = true;
                    break;
                case Enums.LissandraActions.FireIceClaw :
                    claw.enabled = true;
                    break;
                case Enums.LissandraActions.BumpBlitzToMiddle:
                    bump.enabled = true;
                    break;
                case Enums.LissandraActions.MoveAroundBlitz:
                    // Circles the player's transform as it is when the action fires.
                    circle.center = ChampionManager.instance.playerTransform;
                    circle.enabled = true;
                    break;
                case Enums.LissandraActions.FreezeGround:
                    freezeGround.enabled = true;
                    break;
            }

            // Cleared so the countdown stops and this action fires only once.
            nextAction = Enums.LissandraActions.None;
        }
    }

    public override void TakeHit() {
        // IncrementPhase stops running attacks first. Because currentPhase is capped at
        // phases.Length, hits in the last phase restart that phase's list from the top.
        IncrementPhase();

        currentHealth--;

        if(currentHealth < 0) {
            currentHealth = 0;
        }

        isBeingHit = true;

        // With no action pending, SoftUpdate stays idle, so after a hit nothing is scheduled until
        // SetNewAction or DecrementPhase is called.
        nextAction = Enums.LissandraActions.None;
        currentTime = 0;
    }

    public override void IncrementPhase() {
        StopAttacks();

        currentPhase++;

        if(currentPhase > phases.Length) {
            currentPhase = phases.Length;
        }
        currentActionIndex = 0;
        numCyclesInPhase = 0;
        nextAction = Enums.LissandraActions.None;

        if(poroMovement != null) {
            poroMovement.numPorosToGrabbableRange = numPorosToGrabPerPhase[currentPhase - 1];
        }
    }

    public void DecrementPhase() {
        StopAttacks();

        currentPhase--;
        // Never drops below phase 1, since phases is indexed at currentPhase - 1.
        if(currentPhase < 1) {
            currentPhase = 1;
        }
        currentActionIndex = 0;
        numCyclesInPhase = 0;
        nextAction = Enums.LissandraActions.None;

        if(poroMovement != null) {
            poroMovement.ResetNumPorosGrabbed();
        }

        SpeedManager.instance.ResetSpeed();
        PlayerAnimationController.instance.ResumeAllAnimations();
        
        // Read by the SetNewAction call just below, which then waits timeBeforeOldPhase and clears
        // the flag.
        justDecremented = true;

        SetNewAction();
    }

    public override void StopAttacks() {
        // Disabling a running attack runs its OnDisable; for the claw and shooting behaviors, that
        // restores the running animation and stops their helpers.
        if(shoot.enabled) {
            shoot.enabled = false;
        }
        if(claw.enabled) {
            claw.enabled = false;
        }
        if(bump.enabled) {
            bump.enabled = false;
        }
        if(circle.enabled) {
            circle.enabled = false;
        }
        if(freezeGround.enabled) {
            freezeGround.enabled = false;
        }
        nextAction = Enums.LissandraActions.None;

        // Shots, claws and warnings already spawned are removed as well, and the claw movement
        // sound is stopped.
        PrefabManager.instance.ObjectPool("iceShot").UnspawnAll();
        PrefabManager.instance.ObjectPool("iceClawNew").UnspawnAll();
        PrefabManager.instance.ObjectPool("iceClawWarning").UnspawnAll();
        BPRSoundManager.instance.StopSound(Constants.instance.ICE_CLAW_MOVEMENT_SOUND);
    }

    #endregion
}
