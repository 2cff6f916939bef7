/*
 * Runs the Katarina boss as a timed action loop split into phases. SetNewAction picks the next
 * action of the current phase and loads its delay, SoftUpdate counts the delay down, and
 * ExecuteAction enables the matching attack component and clears nextAction, which freezes the
 * countdown until SetNewAction is called again. Each hit calls IncrementPhase, which stops running
 * attacks and restarts at the first action of the next phase, staying on the last phase once
 * reached.
 */
using Enums;
using UnityEngine;

public class KatarinaBossManager : BossAttackManager
{
    /// <summary>
    /// Set in both Awake and OnEnable, so the attack components reach whichever manager was enabled
    /// last.
    /// </summary>
    private static KatarinaBossManager mInstance;
    private int currentActionIndex;
    private KatarinaCollisionBehavior collision;
    private float currentTime;
    public KatarinaDaggerTossBehavior dagger;
    public KatarinaDeathLotusBehavior deathLotus;
    private KatarinaActions _nextAction;
    public int[] numPorosToGrabPerPhase;
    public KatarinaActionPhase[] phases;
    private KatarinaMoveTowardsPlayerBehavior poroMovement;
    public KatarinaShunpoBehavior shunpo;
    public KatarinaSummonPorosBehavior summon;
    public float timeBeforeDaggers;
    public float timeBeforeDeathLotus;
    public float timeBeforeNewPhase;
    public float timeBeforeShunpo;
    public float timeBeforeSummon;

    public static KatarinaBossManager instance
    {
        get
        {
            return mInstance;
        }
    }

    public KatarinaActions nextAction
    {
        get
        {
            return _nextAction;
        }
        set
        {
            _nextAction = value;
        }
    }

    // Functions
    private void Awake()
    {
        mInstance = this;
        // Replaces any inspector values of the public attack fields with components on this same
        // object; StopAttacks uses dagger, shunpo and deathLotus without a null check.
        this.summon = base.GetComponent<KatarinaSummonPorosBehavior>();
        this.dagger = base.GetComponent<KatarinaDaggerTossBehavior>();
        this.shunpo = base.GetComponent<KatarinaShunpoBehavior>();
        this.deathLotus = base.GetComponent<KatarinaDeathLotusBehavior>();
        this.poroMovement = base.GetComponent<KatarinaMoveTowardsPlayerBehavior>();
        this.collision = base.GetComponent<KatarinaCollisionBehavior>();
    }

    private void OnEnable()
    {
        mInstance = this;
        this.currentHealth = this.maxHealth;
        this.currentPhase = 0;
        // IncrementPhase must run first: from phase 0 it moves to phase 1, and SetNewAction
        // indexes phases[currentPhase - 1], which is out of range at 0.
        this.IncrementPhase();
        this.SetNewAction();
        ControlsManager.StartInitialControlSequence();
        SoftPauseScript.instance.AddToHandler(UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        // After ExecuteAction or TakeHit nextAction is None, so the clock stays frozen until
        // SetNewAction schedules another action.
        if (nextAction != KatarinaActions.None)
        {
            this.currentTime -= Time.deltaTime;
            if (this.currentTime <= 0f)
            {
                this.ExecuteAction();
            }
        }
    }

    public override void SetNewAction()
    {
        if (enabled == true)
        {
            KatarinaActionPhase currentActionPhase = this.phases[this.currentPhase - 1];
            // Past the phase's last action: wrap to the start and count one more completed cycle,
            // which the summon skip below reads.
            if (this.currentActionIndex >= currentActionPhase.Length)
            {
                this.currentActionIndex = 0;
                this.numCyclesInPhase++;
                this.SetNewAction();
            }
            else
            {
                this.nextAction = currentActionPhase[this.currentActionIndex];
                // Summoning happens only on the first pass through a phase; on later passes it is
                // skipped, and a phase made of nothing but summons goes idle.
                if (this.numCyclesInPhase > 0 && this.nextAction == KatarinaActions.SummonPoros)
                {
                    // Example: a phase of SummonPoros, Daggers, Shunpo on its second pass skips
                    // index 0 and schedules Daggers at index 1, so its delay is timeBeforeDaggers
                    // rather than timeBeforeNewPhase.
                    if (System.Array.Exists(currentActionPhase.actions, action => action != KatarinaActions.SummonPoros))
                    {
                        this.currentActionIndex++;
                        this.SetNewAction();
                    }
                    else
                    {
                        this.nextAction = KatarinaActions.None;
                    }
                }
                else
                {
                    // Index 0 opens a pass through the phase and waits timeBeforeNewPhase; later
                    // slots wait the delay of their action type, and an action type not listed
                    // leaves currentTime as it was.
                    if (this.currentActionIndex != 0)
                    {
                        switch (this.nextAction)
                        {
                            case KatarinaActions.SummonPoros:
                                this.currentTime = this.timeBeforeSummon;
                                break;
                            case KatarinaActions.Daggers:
                                this.currentTime = this.timeBeforeDaggers;
                                break;
                            case KatarinaActions.Shunpo:
                                this.currentTime = this.timeBeforeShunpo;
                                break;
                            case KatarinaActions.DeathLotus:
                                this.currentTime = this.timeBeforeDeathLotus;
                                break;
                        }
                    }
                    else
                    {
                        this.currentTime = this.timeBeforeNewPhase;
                    }
                    if (this.collision != null)
                    {
                        this.collision.ReenableBox();
                    }
                    // The index now points past the scheduled action, so the next call moves on to
                    // the following slot.
                    this.currentActionIndex++;
                }
            }
        }
    }

    protected override void ExecuteAction()
    {
        // If there is an action to execute
        if (this.nextAction != KatarinaActions.None)
        {
            // Begins execution
            switch (this.nextAction)
            {
                case KatarinaActions.SummonPoros:
                    this.summon.enabled = true;
                    break;
                case KatarinaActions.Daggers:
                    this.dagger.enabled = true;
                    break;
                case KatarinaActions.Shunpo:
                    this.shunpo.enabled = true;
                    break;
                case KatarinaActions.DeathLotus:
                    this.deathLotus.enabled = true;
                    break;
            }
            // Clearing nextAction halts the SoftUpdate countdown; the enabled component runs until
            // SetNewAction is called again.
            nextAction = KatarinaActions.None;
        }
    }

    public override void TakeHit()
    {
        // Each hit advances the phase, and on the last phase a hit restarts it from its first
        // action. Health is floored at 0, and the zeroed nextAction and currentTime leave nothing
        // scheduled until SetNewAction runs.
        IncrementPhase();
        this.currentHealth--;
        if (this.currentHealth < 0)
        {
            this.currentHealth = 0;
        }
        this.isBeingHit = true;
        this.nextAction = KatarinaActions.None;
        this.currentTime = 0f;
    }

    public override void IncrementPhase()
    {
        this.StopAttacks();
        this.currentPhase++;
        // Clamp: with three phases a fourth increment stays on phase 3, keeping
        // phases[currentPhase - 1] in range; numPorosToGrabPerPhase needs an entry for each phase.
        if (currentPhase > this.phases.Length)
        {
            this.currentPhase = this.phases.Length;
        }
        this.currentActionIndex = 0;
        // Resetting the cycle count means a phase entered again after a hit summons once more on
        // its first pass.
        this.numCyclesInPhase = 0;
        this.nextAction = KatarinaActions.None;
        if (this.poroMovement != null)
        {
            this.poroMovement.enabled = true;
            this.poroMovement.shouldMove = true;
            this.poroMovement.numPorosToGrabbableRange = this.numPorosToGrabPerPhase[this.currentPhase - 1];
        }
    }

    public override void StopAttacks()
    {
        // If we've already started attacking..
        if (this.currentPhase >= 1)
        {
            // Stop all attacks
            nextAction = KatarinaActions.None;
        }
		
        // Stop individual moves as well
        this.dagger.enabled = false;
        this.shunpo.enabled = false;
        this.deathLotus.enabled = false;
		
        // Despawn all of the daggers
		PrefabManager.instance.ObjectPool("katarinaDagger").UnspawnAll();	
		PrefabManager.instance.ObjectPool("deathLotusDagger").UnspawnAll();	
    }
}
