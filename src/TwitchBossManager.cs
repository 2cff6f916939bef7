/*
 * Sequences Twitch's attacks through phases, where each phase is an ordered list of actions and
 * currentPhase counts from 1. SetNewAction picks the next action in the current list and sets a
 * countdown; SoftUpdate counts it down and then calls ExecuteAction, which enables the matching
 * attack component and clears the pending action. An attack calls SetNewAction again when it
 * finishes, as the ambush does. TakeHit moves to the next phase, stopping attacks and restarting
 * the list walk, and StopAttacks clears the pooled and tagged leftovers of attacks.
 */
using UnityEngine;

public class TwitchBossManager : BossAttackManager {

    private static TwitchBossManager mInstance;
    /// <summary>
    /// Set in both Awake and OnEnable, so the most recently enabled manager is the one other
    /// components reach.
    /// </summary>
    public static TwitchBossManager instance { get { return mInstance; } }

    public float timeBeforeNewPhase;

    public float timeBeforeManholeAttack;

    public float timeBeforeSummon;

    public float timeBeforeVenomCask;

    public float timeBeforeAmbush;

    public float timeBeforeRatTaTatTat;

    /// <summary>
    /// Indexed by currentPhase − 1, so it needs an entry for every phase that can be reached.
    /// </summary>
    public int[] numPorosToGrabPerPhase;

    public Enums.TwitchActions nextAction
    {
        get { return _nextAction; }
        set { _nextAction = value; }
    }
    private Enums.TwitchActions _nextAction;

    /// <summary>
    /// The position in the current phase's list of the next action to schedule.
    /// </summary>
    private int currentActionIndex;

    // The phases as an array of possible actions to be executed, in order
    public TwitchActionPhase[] phases;

    /// <summary>
    /// Counts down to the pending action.
    /// </summary>
    private float currentTime;

    public TwitchSummonPorosBehavior summon;
    private TwitchManholeAttackBehavior manhole;
    private TwitchVenomCaskBehavior venomCask;
    private TwitchAmbushBehavior ambush;
    private TwitchRatTaTatTatBehavior ratTaTatTat;

    private TwitchMoveTowardsPlayerBehavior poroMovement;
    private TwitchCollisionBehavior collision;
    private TwitchInvisibilityBehavior invisibility;

    void Awake() {
        mInstance = this;
        summon = GetComponent<TwitchSummonPorosBehavior>();
        manhole = GetComponent<TwitchManholeAttackBehavior>();
        venomCask = GetComponent<TwitchVenomCaskBehavior>();
        ambush = GetComponent<TwitchAmbushBehavior>();
        ratTaTatTat = GetComponent<TwitchRatTaTatTatBehavior>();

        poroMovement = GetComponent<TwitchMoveTowardsPlayerBehavior>();
        collision = GetComponent<TwitchCollisionBehavior>();
        invisibility = GetComponent<TwitchInvisibilityBehavior>();
    }

    void OnEnable() {
        mInstance = this;
        currentHealth = maxHealth;
        // Starting from 0, IncrementPhase moves to phase 1 and resets the list walk; this must
        // happen before SetNewAction indexes phases.
        currentPhase = 0;

        IncrementPhase();
        SetNewAction();

        ControlsManager.StartInitialControlSequence();

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void SoftUpdate(GameObject dispatcher) {
        // None means nothing is pending, so the countdown is held.
        if (nextAction != Enums.TwitchActions.None) {
            currentTime -= Time.deltaTime;

            if (currentTime <= 0) {
                ExecuteAction();
            }
        }
    }

    // determines which is the next action to be executed based on phases
    public override void SetNewAction() {
        if (enabled) {
            // Requires currentPhase ≥ 1.
            TwitchActionPhase currentPhaseActions = phases[currentPhase - 1];

            // move through each action index until we hit the end
            if (currentActionIndex >= currentPhaseActions.Length) {
                currentActionIndex = 0;

                // Counts completed passes through the phase's list; from the second pass on,
                // filler actions are skipped.
                numCyclesInPhase++;

                // new cycle, determine the next action
                SetNewAction();
            } else {
                // get next action
                nextAction = currentPhaseActions[currentActionIndex];

                // if we've already reached the end of one cycle, cut off manhole manhole attack and summon poros - we don't need all of them
                if (numCyclesInPhase > 0 && (nextAction == Enums.TwitchActions.ManholeAttack || nextAction == Enums.TwitchActions.SummonPoros || nextAction == Enums.TwitchActions.RatTaTatTat || nextAction == Enums.TwitchActions.ManholeAttackX3)) {
                    // When the phase has at least one other kind of action, the filler one is
                    // skipped and the walk continues. For example, in [SummonPoros, VenomCask] on
                    // a later pass, SummonPoros is skipped and VenomCask is chosen.
                    if (System.Array.Exists(currentPhaseActions.actions, action => action != Enums.TwitchActions.ManholeAttack && action != Enums.TwitchActions.SummonPoros && action != Enums.TwitchActions.RatTaTatTat && action != Enums.TwitchActions.ManholeAttackX3)) {
                        currentActionIndex++;

                        // new cycle, determine the next action
                        SetNewAction();
                    } else {
                        // no other actions, do nothing
                        nextAction = Enums.TwitchActions.None;
                    }
                } else {
                    // based on the action, set the time to wait
                    if (currentActionIndex != 0) {
                        switch (nextAction) {
                            case Enums.TwitchActions.ManholeAttack:
                            case Enums.TwitchActions.ManholeAttackX3:
                            currentTime = timeBeforeManholeAttack;
                            break;

                            case Enums.TwitchActions.SummonPoros:
                            currentTime = timeBeforeSummon;
                            break;

                            case Enums.TwitchActions.VenomCask:
                            currentTime = timeBeforeVenomCask;
                            break;

                            case Enums.TwitchActions.Ambush:
                            currentTime = timeBeforeAmbush;
                            break;

                            case Enums.TwitchActions.RatTaTatTat:
                            currentTime = timeBeforeRatTaTatTat;
                            break;
                        }
                    } else {
                        currentTime = timeBeforeNewPhase;
                    }

                    if (collision != null) {
                        collision.ReenableBox();
                    }

                    // Advances past the chosen action, so the next call picks the following entry.
                    currentActionIndex++;
                }
            }
        }
    }

    protected override void ExecuteAction() {
        if (nextAction != Enums.TwitchActions.None) {
            switch (nextAction) {
                case Enums.TwitchActions.ManholeAttack:
                case Enums.TwitchActions.ManholeAttackX3:
                // Rows by phase: phase 1 uses 1, phase 2 uses the integer Range(2, 5) (2, 3 or 4),
                // and later phases use Range(4, 6) (4 or 5).
                manhole.numPoroRowsToSpawnManhole = (currentPhase > 1) ? ((currentPhase == 2) ? UnityEngine.Random.Range(2, 5) : UnityEngine.Random.Range(4, 6)) : 1;
                manhole.enabled = true;
                break;

                case Enums.TwitchActions.SummonPoros:
                summon.enabled = true;
                break;

                case Enums.TwitchActions.VenomCask:
                // The cask fires from where Twitch stands whenever the current phase also contains
                // an ambush.
                venomCask.fireFromCurrentSpot = this.phases[currentPhase - 1].Contains(Enums.TwitchActions.Ambush);
                venomCask.enabled = true;
                break;

                case Enums.TwitchActions.Ambush:
                ambush.enabled = true;
                break;

                case Enums.TwitchActions.RatTaTatTat:
                ratTaTatTat.enabled = true;
                break;
            }

            // Cleared so that SoftUpdate stays idle until the attack asks for a new action.
            nextAction = Enums.TwitchActions.None;
        }
    }

    public override void TakeHit() {
        // The phase is advanced, which also stops attacks, before health drops; health is held at
        // 0 or above.
        IncrementPhase();

        currentHealth--;
        if (currentHealth < 0) {
            currentHealth = 0;
        }

        isBeingHit = true;
        // Rat-ta-tat-tat and invisibility are ended here because StopAttacks does not turn them
        // off.
        ratTaTatTat.EndSelf();
        invisibility.enabled = false;
        nextAction = Enums.TwitchActions.None;

        // With nextAction None, nothing runs until SetNewAction is called again.
        currentTime = 0;
    }

    public override void IncrementPhase() {
        StopAttacks();
        currentPhase++;

        // Hits past the last phase keep the boss in the last phase and restart its list.
        if (currentPhase > phases.Length) {
            currentPhase = phases.Length;
        }

        currentActionIndex = 0;
        numCyclesInPhase = 0;
        nextAction = Enums.TwitchActions.None;

        if (poroMovement != null) {
            // Sets how many grabbed poros bring Twitch all the way in during this phase.
            poroMovement.numPorosToGrabbableRange = numPorosToGrabPerPhase[currentPhase - 1];
        }
    }

    public override void StopAttacks() {
        if (currentPhase >= 1) {
            nextAction = Enums.TwitchActions.None;
        }

        manhole.enabled = false;
        venomCask.enabled = false;
        ambush.enabled = false;

        PrefabManager.instance.ObjectPool("venomCask").UnspawnAll();
        PrefabManager.instance.ObjectPool("venomCaskGoop").UnspawnAll();

        GameObject[] yordleSnapTrap = GameObject.FindGameObjectsWithTag("yordleSnapTrap");
        if (yordleSnapTrap != null && yordleSnapTrap.Length > 0) {
            // Each snap trap is removed, walking the found array from its end.
            for (int i = yordleSnapTrap.Length - 1; i >= 0; i--) {
                yordleSnapTrap[i].GetComponent<RemovePastBoundaryBehavior>().RemoveObject(false);
            }
        }

        BPRSoundManager.instance.StopSound(Constants.instance.TWITCH_VENOM_CASK_SOUND);
    }

    public bool CurrentPhaseContains(Enums.TwitchActions action) {
        // Requires currentPhase ≥ 1.
        return phases[currentPhase - 1].Contains(action);
    }
}
