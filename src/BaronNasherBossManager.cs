/*
 * Runs the boss fight as a timed queue of actions. Each phase is a list of actions: SetNewAction
 * picks the next entry and its delay, SoftUpdate counts that delay down on the soft-pause update,
 * and ExecuteAction then enables the matching summon, acid or guest-boss behaviour. Small hits
 * count down to a big hit. TakeHit costs one health, drops the queued action, halts guest managers
 * and running attacks, and advances the phase while health remains. currentPhase is one-based, so
 * IncrementPhase must run before SetNewAction reads phases[currentPhase - 1].
 */
using UnityEngine;

public class BaronNasherBossManager : BossAttackManager {
    /// <summary>
    /// Set in Awake, so it refers to whichever instance woke last; nothing in this class clears it.
    /// </summary>
    private static BaronNasherBossManager mInstance;

    /// <summary>
    /// Number of TakeSmallHit calls per big hit; IncrementPhase copies it into numSmallHitsTaken,
    /// which then counts down.
    /// </summary>
    public int numSmallHitsForBigHit;

    /// <summary>
    /// Countdown in seconds that SetNewAction gives every entry after the first during a phase's
    /// first cycle.
    /// </summary>
    public float timeBeforeNewPhase;
    /// <summary>
    /// Per-type countdowns, used when the delay is chosen by action type instead of by the
    /// first-cycle rule.
    /// </summary>
    public float timeBeforeSummon;
    public float timeBeforeAcid;
    public float timeBeforeBoss;

    /// <summary>
    /// Hides the base class's phases field and is indexed with currentPhase - 1, so element 0 holds
    /// phase 1.
    /// </summary>
    public new BaronNasherActionPhase[] phases;

    //Local variables
    private BaronNasherSummonPorosBehavior summon;
    private BaronNasherAcidBehavior acid;
    private BaronNasherSummonBossBehavior boss;
    private MoveToLaneBehavior moveToLane;

    /// <summary>
    /// Index of the next entry SetNewAction reads in the current phase; reaching the phase length
    /// wraps it to 0 and counts a finished cycle.
    /// </summary>
    private int currentActionIndex;
    public int numSmallHitsTaken;
    /// <summary>
    /// None means idle: SoftUpdate stops counting down and ExecuteAction does nothing.
    /// </summary>
    private Enums.BaronNasherActions nextAction;
    /// <summary>
    /// Seconds left before nextAction fires; SetNewAction only assigns it for entries past index 0,
    /// so a cycle's first entry fires after whatever remains, which is 0 right after TakeHit.
    /// </summary>
    private float currentTime;

    public static BaronNasherBossManager instance {
        get {
            return mInstance;
        }
    }

    private void Awake (){
        mInstance = this;

        summon = GetComponent<BaronNasherSummonPorosBehavior>();
        acid = GetComponent<BaronNasherAcidBehavior>();
        boss = GetComponent<BaronNasherSummonBossBehavior>();
        moveToLane = GetComponent<MoveToLaneBehavior>();
    }

    private void OnEnable (){
        this.currentHealth = this.maxHealth;
        // Setting phase 0 and then calling IncrementPhase yields phase 1 with the index, cycle
        // count and small-hit counter reset; SetNewAction must come after it, because with phase 0
        // it would read phases[-1] and throw.
        this.currentPhase = 0;
        IncrementPhase();
        SetNewAction();

        ControlsManager.StartInitialControlSequence();

        // Registered here and removed in OnDisable, so the countdown only runs while the component
        // is enabled and follows the soft pause.
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }
    private void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    private void SoftUpdate(GameObject dispatcher){
        if (this.nextAction != Enums.BaronNasherActions.None) {
            // Counts down only while an action is queued; once ExecuteAction clears nextAction,
            // the timer idles until SetNewAction queues another.
            currentTime -= Time.deltaTime;
            if (currentTime <= 0f) {
                ExecuteAction();
            }
        }
    }

    public override void SetNewAction() {
        if (this.enabled) {
            // Leftover attacks are halted only at the very start of a phase, when no cycle has
            // finished and the index is 0.
            if (this.numCyclesInPhase == 0 && this.currentActionIndex == 0) {
                StopAttacks();
            }

            // Needs at least one phase; with an empty array IncrementPhase clamps currentPhase to
            // 0 and this index is -1.
            BaronNasherActionPhase phase = this.phases[this.currentPhase - 1];
            // Past the end: wrap to the first entry, count a cycle and pick again. Example with
            // phase [SummonPoros, Acid]: the third call wraps, skips SummonPoros by recursion and
            // queues Acid with timeBeforeAcid.
            if (this.currentActionIndex >= phase.Length){
                this.currentActionIndex = 0;
                numCyclesInPhase++;
                SetNewAction();
            } else {

                this.nextAction = phase[this.currentActionIndex];
                // On repeat cycles non-Acid actions are skipped by recursion. A one-entry phase
                // that isn't Acid idles with None instead of recursing forever, as does a
                // multi-entry phase with no Acid.
                if (numCyclesInPhase > 0 && nextAction != Enums.BaronNasherActions.Acid){
                    if (phase.Length > 1 && phase.Contains(Enums.BaronNasherActions.Acid)){
                        currentActionIndex++;
                        SetNewAction();
                    } else {
                        this.nextAction = Enums.BaronNasherActions.None;
                    }
                } else {
                    // Index 0 leaves currentTime unchanged, so the first entry of a cycle starts
                    // with the countdown that is left over.
                    if (this.currentActionIndex != 0) {
                        // In the first cycle every later entry waits timeBeforeNewPhase; on repeat
                        // cycles the delay is picked by action type.
                        if (currentPhase > 0 && numCyclesInPhase == 0) {
                            this.currentTime = timeBeforeNewPhase;
                        } else {
                            // Types with no case here, such as the named guests, leave currentTime
                            // as it was.
                            switch (this.nextAction) {
                                case Enums.BaronNasherActions.SummonPoros:
                                    this.currentTime = timeBeforeSummon;
                                    break;
                                case Enums.BaronNasherActions.Acid:
                                    this.currentTime = timeBeforeAcid;
                                    break;
                                case Enums.BaronNasherActions.EasyTierBoss:
                                case Enums.BaronNasherActions.MediumTierBoss:
                                case Enums.BaronNasherActions.HardTierBoss:
                                case Enums.BaronNasherActions.IntenseTierBoss:
                                    this.currentTime = timeBeforeBoss;
                                    break;
                            }
                        }
                    }
                    // Advanced after queuing, so the next call reads the following entry.
                    currentActionIndex++;
                }
            }
        }
    }
    protected override void ExecuteAction() {
        if (this.nextAction != Enums.BaronNasherActions.None) {
            // The int overload of Random.Range excludes its upper bound, so rand is 1–100 and rand
            // > 50 picks the first boss of each pair half the time.
            int rand = Random.Range(1, 101);
            switch (this.nextAction) {
                case Enums.BaronNasherActions.SummonPoros:
                    summon.enabled = true;
                    PoroCollisionBehavior.minionInAir = false;
                    break;
                case Enums.BaronNasherActions.Acid:
                    // Acid gets modifier 0.5 in phase 1 and 0 in every later phase.
                    acid.modifier = (currentPhase == 1) ? 0.5f : 0;
                    acid.enabled = true;
                    break;
                case Enums.BaronNasherActions.EasyTierBoss:
                    boss.boss = (rand > 50) ? Enums.BossType.TwistedFateBoss : Enums.BossType.TahmKench;
                    boss.enabled = true;
                    break;
                case Enums.BaronNasherActions.MediumTierBoss:
                    boss.boss = (rand > 50) ? Enums.BossType.SionBoss : Enums.BossType.TalonBoss;
                    boss.enabled = true;
                    break;
                case Enums.BaronNasherActions.HardTierBoss:
                    boss.boss = (rand > 50) ? Enums.BossType.MalzaharBoss : Enums.BossType.KassadinBoss;
                    boss.enabled = true;
                    break;
                case Enums.BaronNasherActions.IntenseTierBoss:
                    boss.boss = (rand > 50) ? Enums.BossType.ChoGathBoss : Enums.BossType.TrundleBoss;
                    boss.enabled = true;
                    break;
                case Enums.BaronNasherActions.Jinx:
                case Enums.BaronNasherActions.Lissandra:
                case Enums.BaronNasherActions.Lulu:
                case Enums.BaronNasherActions.Annie:
                case Enums.BaronNasherActions.Gangplank:
                case Enums.BaronNasherActions.Veigar:
                case Enums.BaronNasherActions.Twitch:
                case Enums.BaronNasherActions.Katarina:
                    // A guest action maps to the BossType member with the same name through
                    // Enum.Parse, which throws ArgumentException if BossType lacks that exact
                    // name.
                    boss.boss = (Enums.BossType) System.Enum.Parse(typeof(Enums.BossType), this.nextAction.ToString());
                    boss.enabled = true;
                    break;
            }
            // Cleared so that SoftUpdate stops counting and the action fires only once.
            this.nextAction = Enums.BaronNasherActions.None;
        }
    }

    public void TakeSmallHit(){
        // Ignored while a big hit is in progress. Example with numSmallHitsForBigHit 3: the first
        // two hits play the small-hit animation and sound, and the third drops the counter to 0
        // and calls TakeHit.
        if (!isBeingHit) {
            this.numSmallHitsTaken--;
            if (this.numSmallHitsTaken <= 0) {
                this.TakeHit();
            } else {
                BaronNasherAnimationController.instance.PlaySmallHitAnimation();
                BPRSoundManager.instance.PlaySound(Constants.instance.MINION_HITTING_BARON_SOUND);
            }
        }
    }

    public override void TakeHit(){
        // Clamped at 0, so further hits at zero health keep it at 0.
        currentHealth--;
        if (currentHealth < 0){
            currentHealth = 0;
        }
        isBeingHit = true;
        // Dropping the queued action and zeroing the timer makes the first entry SetNewAction
        // queues next fire on the first SoftUpdate after that.
        nextAction = Enums.BaronNasherActions.None;

        this.currentTime = 0f;
        StopAttacks();
        BaronNasherAnimationController.instance.PlayBigHitAnimation();
        BPRSoundManager.instance.PlaySound(Constants.instance.BARON_HURT_SOUND);

        moveToLane.forceMovement = true;

        // While health remains the phase advances, staying on the last phase once all are used. At
        // zero the music stops instead, the phase is not advanced and the small-hit counter is not
        // refilled.
        if (currentHealth > 0){
            IncrementPhase();
        } else {
            BPRSoundManager.instance.StopAllMusic();
        }

        //Make guests stop running as well
        GameObject jinxNasher = GameObject.Find("jinxNasher(Clone)");
        if (jinxNasher != null){
            jinxNasher.GetComponent<RunAlongTrackBehavior>().enabled = false;
        }

        GameObject lissandraNasher = GameObject.Find("lissandraNasher(Clone)");
        if (lissandraNasher != null) {
            lissandraNasher.GetComponent<RunAlongTrackBehavior>().enabled = false;
        }

        GameObject luluNasher = GameObject.Find("luluNasher(Clone)");
        if (luluNasher != null) {
            LuluAnimationController.instance.MovePixToLulu();
            luluNasher.GetComponent<RunAlongTrackBehavior>().enabled = false;
        }

        GameObject annieNasher = GameObject.Find("annieNasher(Clone)");
        if (annieNasher != null) {
            annieNasher.GetComponent<RunAlongTrackBehavior>().enabled = false;
        }

        GameObject gangplankNasher = GameObject.Find("gangplankNasher(Clone)");
        if (gangplankNasher != null) {
            gangplankNasher.GetComponent<RunAlongTrackBehavior>().enabled = false;
        }

        GameObject veigarNasher = GameObject.Find("veigarNasher(Clone)");
        if (veigarNasher != null) {
            veigarNasher.GetComponent<RunAlongTrackBehavior>().enabled = false;
        }

        GameObject twitchNasher = GameObject.Find("twitchNasher(Clone)");
        if (twitchNasher != null) {
            twitchNasher.GetComponent<RunAlongTrackBehavior>().enabled = false;
        }

        GameObject katarinaNasher = GameObject.Find("katarinaNasher(Clone)");
        if (katarinaNasher != null) {
            katarinaNasher.GetComponent<RunAlongTrackBehavior>().enabled = false;
        }

        //Make champion do his falling down track sequence
        PlayerMovementBehavior speedController = ChampionManager.instance.player.GetComponent<PlayerMovementBehavior>();
        // The ground is unfrozen and normal speed is restored before the slow-down sequence plays.
        speedController.groundIsFrozen = false;
        speedController.speedFactor = 1f;
        PlayerAnimationController.instance.PlayPixSlowDownSequence(false);
    }

    public override void IncrementPhase (){
        this.currentPhase++;
        // Clamped to the last phase. With 3 phases, going from 3 gives 4, which is set back to 3,
        // so the final phase replays from its first entry.
        if (this.currentPhase > this.phases.Length){
            this.currentPhase = this.phases.Length;
        }
        this.currentActionIndex = 0;
        this.numCyclesInPhase = 0;
        this.nextAction = Enums.BaronNasherActions.None;
        StopAttacks();

        // Refills the small-hit counter for the new phase.
        this.numSmallHitsTaken = numSmallHitsForBigHit;
    }

    public override void StopAttacks (){
        if (acid.enabled){
            acid.enabled = false;
        }
        // Each guest manager is touched only if its static instance exists, so this also runs when
        // no guest has been spawned.
        if (JinxBossManager.instance != null) {
            JinxBossManager.instance.StopAttacks();
        }
        if (LissandraBossManager.instance != null) {
            LissandraBossManager.instance.StopAttacks();
        }
        if (LuluBossManager.instance != null) {
            LuluBossManager.instance.StopAttacks();
        }
        if (AnnieBossManager.instance != null) {
            AnnieBossManager.instance.StopAttacks();
        }
        if (GangplankBossManager.instance != null) {
            GangplankBossManager.instance.StopAttacks();
        }
        if (VeigarBossManager.instance != null) {
            VeigarBossManager.instance.StopAttacks();
        }
        if (TwitchBossManager.instance != null) {
            TwitchBossManager.instance.StopAttacks();
        }
        if (KatarinaBossManager.instance != null) {
            KatarinaBossManager.instance.StopAttacks();
            KatarinaAnimationController.instance.PlayRunningAnimation();
        }

        BaronNasherAnimationController.instance.PlayRunningAnimation(false, 1f);
        
        // Returns every pooled acid object at once.
        PrefabManager.instance.ObjectPool("acid").UnspawnAll();

        GameObject[] minions = GameObject.FindGameObjectsWithTag("nashorMinion");
        for (int i = 0; i < minions.Length; i++){
            // Only free minions go back to the pool: those with a parent, or whose bounce has
            // started, stay. Each tagged object with no parent must carry
            // PunchedMinionMovementBehavior, or the field access throws.
            if (minions[i].transform.parent == null && !minions[i].GetComponent<PunchedMinionMovementBehavior>().hasStartedBounce) {
                PrefabManager.instance.ObjectPool("minion").Unspawn(minions[i]);
            }
        }
    }
}
