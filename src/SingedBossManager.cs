/*
 * Runs Singed's fight as a timed list of actions per phase. SetNewAction picks the next action of
 * the current SingedActionPhase and its wait, SoftUpdate counts the wait down, and ExecuteAction
 * enables the behaviour for that action; the behaviour calls SetNewAction again when it ends,
 * while summons queue the next action at once. Hits go through TakeHit, which calls IncrementPhase
 * to stop running attacks, restart the phase's action list and set how many grabs bring Singed
 * within reach.
 */
using UnityEngine;

public class SingedBossManager : BossAttackManager {
	public static SingedBossManager instance { get { return mInstance; } }
	private static SingedBossManager mInstance;

	public float timeBeforeNewPhase;
	public float timeBeforeSummon;
	public float timeBeforeFling;
	public float timeBeforePoisonTrail;
	public float timeBeforeInsanityPotion;
	/// <summary>
	/// Indexed by currentPhase - 1, so it needs an entry for each phase.
	/// </summary>
	public int[] numPorosToGrabPerPhase;

	public SingedActionPhase[] phases;

	private SingedFlingBehavior fling;
	private SingedChargeFlingBehavior chargeFling;
	private SingedPoisonTrailBehavior poisonTrail;
	private SingedInsanityPotionBehavior insanityPotion;
	private SingedMoveTowardsPlayerBehavior poroMovement;
	private SingedCollisionBehavior collision;

	/// <summary>
	/// Index of the action SetNewAction picks next; each wrap of it back to 0 counts one cycle in
	/// numCyclesInPhase.
	/// </summary>
	private int currentActionIndex;
	private Enums.SingedActions nextAction;
	private float currentTime;

	void Awake () {
		mInstance = this;
		fling = GetComponent<SingedFlingBehavior>();
		chargeFling = GetComponent<SingedChargeFlingBehavior>();
		poisonTrail = GetComponent<SingedPoisonTrailBehavior>();
		insanityPotion = GetComponent<SingedInsanityPotionBehavior>();
		poroMovement = GetComponent<SingedMoveTowardsPlayerBehavior>();
		collision = GetComponent<SingedCollisionBehavior>();
	}

	void OnEnable () {
		mInstance = this;
		currentHealth = maxHealth;
		// Starting from 0 makes IncrementPhase skip StopAttacks, which needs currentPhase of 1 or
		// more, and land on phase 1; SetNewAction then queues that phase's first action after
		// timeBeforeNewPhase.
		currentPhase = 0;
		IncrementPhase ();
		SetNewAction ();
		poroMovement.enabled = true;

		ControlsManager.StartInitialControlSequence ();

		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate (GameObject dispatcher) {
		// None means no wait is running, either because an action is under way or because the
		// phase is idle, so the timer stays put.
		if (nextAction != Enums.SingedActions.None) {
			currentTime -= Time.deltaTime;
			if (currentTime <= 0) {
				ExecuteAction ();
			}
		}
	}

	public override void SetNewAction () {
		if (enabled) {
			SingedActionPhase currentPhaseActions = phases[currentPhase - 1];
			// Wrapping restarts the list: with three actions, the fourth call goes back to index
			// 0, counts a cycle and waits timeBeforeNewPhase again.
			if (currentActionIndex >= currentPhaseActions.Length) {
				currentActionIndex = 0;
				numCyclesInPhase++;
				SetNewAction ();
				return;
			}

			nextAction = currentPhaseActions[currentActionIndex];
			// Poros are summoned only in the first cycle of a phase; a phase with summons as its
			// only actions then stays idle.
			if (numCyclesInPhase > 0 && nextAction == Enums.SingedActions.SummonPoros) {
				if (System.Array.Exists(currentPhaseActions.actions, action => action != Enums.SingedActions.SummonPoros)) {
					// A skipped summon hands over to the following action with that action's own
					// wait: for [SummonPoros, Fling] in cycle 2, index 0 is skipped and Fling
					// waits timeBeforeFling, not timeBeforeNewPhase.
					currentActionIndex++;
					SetNewAction ();
				}
				else {
					nextAction = Enums.SingedActions.None;
				}
				return;
			}

			// The first action of each cycle waits timeBeforeNewPhase; an action with no case here
			// keeps whatever currentTime was left.
			if (currentActionIndex != 0) {
				switch (nextAction) {
				case Enums.SingedActions.SummonPoros:
					currentTime = timeBeforeSummon;
					break;
				case Enums.SingedActions.Fling:
					currentTime = timeBeforeFling;
					break;
				case Enums.SingedActions.PoisonTrail:
					currentTime = timeBeforePoisonTrail;
					break;
				case Enums.SingedActions.InsanityPotion:
					currentTime = timeBeforeInsanityPotion;
					break;
				}
			}
			else {
				currentTime = timeBeforeNewPhase;
			}

			// The box a toss switched off is back for the next grab.
			collision.ReenableBox();

			// Advanced after the pick, so the next call moves on to the following action.
			currentActionIndex++;
		}
	}

	protected override void ExecuteAction () {
		if (nextAction != Enums.SingedActions.None) {
			Enums.SingedActions action = nextAction;
			// Cleared before the dispatch so SoftUpdate stops counting while the action runs.
			nextAction = Enums.SingedActions.None;
			switch (action) {
			case Enums.SingedActions.SummonPoros:
				// Singed has no summoning of his own: the lanes start spawning and the next action
				// is queued.
				LaneManager.instance.enabled = true;
				SetNewAction ();
				break;
			case Enums.SingedActions.Fling:
				fling.enabled = true;
				break;
			case Enums.SingedActions.PoisonTrail:
				poisonTrail.enabled = true;
				break;
			case Enums.SingedActions.InsanityPotion:
				insanityPotion.enabled = true;
				break;
			}
		}
	}

	public override void TakeHit () {
		// IncrementPhase runs first, stopping attacks and restarting the action list; with
		// nextAction at None nothing is queued until SetNewAction is called again.
		IncrementPhase ();
		currentHealth--;
		if (currentHealth < 0) {
			currentHealth = 0;
		}
		isBeingHit = true;
		nextAction = Enums.SingedActions.None;
		currentTime = 0;
	}

	public override void IncrementPhase () {
		StopAttacks ();
		currentPhase++;
		// Clamped at the last phase: with three phases, a hit in phase 3 stays in phase 3 and
		// restarts its list.
		if (currentPhase > phases.Length) {
			currentPhase = phases.Length;
		}
		currentActionIndex = 0;
		numCyclesInPhase = 0;
		nextAction = Enums.SingedActions.None;

		if (poroMovement != null) {
			// Sets how many grabs bring Singed to his closest point during this phase.
			poroMovement.numPorosToGrabbableRange = numPorosToGrabPerPhase[currentPhase - 1];
		}
	}

	public override void StopAttacks () {
		// No attack can be running before the first phase, so the call made from OnEnable does
		// nothing.
		if (currentPhase >= 1) {
			if (fling.enabled) {
				fling.enabled = false;
			}
			if (chargeFling.enabled) {
				chargeFling.enabled = false;
			}
			if (poisonTrail.enabled) {
				poisonTrail.enabled = false;
			}
			if (insanityPotion.enabled) {
				insanityPotion.enabled = false;
			}
			nextAction = Enums.SingedActions.None;
		}
	}
}
