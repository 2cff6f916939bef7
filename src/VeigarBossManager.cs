/*
 * Runs the Veigar fight as a timed queue of actions. OnEnable resets health and enters phase 1
 * through IncrementPhase. SetNewAction then picks the phase's next action and its wait. SoftUpdate
 * counts that wait down, and ExecuteAction enables the matching behaviour and clears the pending
 * action. TakeHit advances the phase, capped at the last one, and clears the pending action. Once
 * the pending action is None, the queue stays idle until SetNewAction is called again.
 */
using UnityEngine;

public class VeigarBossManager : BossAttackManager {
	public static VeigarBossManager instance { get { return mInstance; } }
	private static VeigarBossManager mInstance;

	public float timeBeforeNewPhase;
	public float timeBeforeSummon;
	public float timeBeforePrimordialBurst;
	public int[] numPorosToGrabPerPhase;

	public VeigarActionPhase[] phases;

	private VeigarSummonPorosBehavior summon;
	private VeigarPrimordialBurstBehavior primordialBurst;
	private VeigarMoveTowardsPlayerBehavior poroMovement;
	private VeigarCollisionBehavior collision;

	private int currentActionIndex;
	private Enums.VeigarActions nextAction;
	private float currentTime;

	void Awake () {
		mInstance = this;
		summon = GetComponent<VeigarSummonPorosBehavior>();
		primordialBurst = GetComponent<VeigarPrimordialBurstBehavior>();
		poroMovement = GetComponent<VeigarMoveTowardsPlayerBehavior>();
		collision = GetComponent<VeigarCollisionBehavior>();
	}

	void OnEnable () {
		mInstance = this;
		currentHealth = maxHealth;
		// Setting the phase to 0 lets IncrementPhase move it to 1, which is how phases and
		// numPorosToGrabPerPhase are indexed.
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
		if (nextAction != Enums.VeigarActions.None) {
			currentTime -= Time.deltaTime;
			if (currentTime <= 0) {
				ExecuteAction ();
			}
		}
	}

	public override void SetNewAction () {
		// Nothing is queued while the manager is disabled.
		if (enabled) {
			VeigarActionPhase currentPhaseActions = phases[currentPhase - 1];
			// Running past the end wraps the index to 0 and counts a finished cycle; with two
			// actions, index 2 becomes 0 and numCyclesInPhase becomes 1.
			if (currentActionIndex >= currentPhaseActions.Length) {
				currentActionIndex = 0;
				numCyclesInPhase++;
				SetNewAction ();
				return;
			}

			nextAction = currentPhaseActions[currentActionIndex];
			// Poros are summoned only in the first cycle of a phase; a phase with summons as its
			// only actions then stays idle.
			if (numCyclesInPhase > 0 && nextAction == Enums.VeigarActions.SummonPoros) {
				// If the phase has other actions, the summon is skipped by moving to the next
				// index and choosing again.
				if (System.Array.Exists(currentPhaseActions.actions, action => action != Enums.VeigarActions.SummonPoros)) {
					currentActionIndex++;
					SetNewAction ();
				}
				else {
					nextAction = Enums.VeigarActions.None;
				}
				return;
			}

			// The first action of each cycle waits timeBeforeNewPhase. Later actions wait
			// according to their type, and any other action type keeps whatever currentTime
			// already holds.
			if (currentActionIndex != 0) {
				switch (nextAction) {
				case Enums.VeigarActions.SummonPoros:
					currentTime = timeBeforeSummon;
					break;
				case Enums.VeigarActions.PrimordialBurst:
					currentTime = timeBeforePrimordialBurst;
					break;
				}
			}
			else {
				currentTime = timeBeforeNewPhase;
			}

			// The box a toss switched off is back for the next grab.
			collision.ReenableBox();

			currentActionIndex++;
		}
	}

	protected override void ExecuteAction () {
		if (nextAction != Enums.VeigarActions.None) {
			switch (nextAction) {
			case Enums.VeigarActions.SummonPoros:
				summon.enabled = true;
				break;
			case Enums.VeigarActions.PrimordialBurst:
				primordialBurst.enabled = true;
				break;
			}
			// Clearing the action stops the SoftUpdate countdown until SetNewAction queues another
			// one.
			nextAction = Enums.VeigarActions.None;
		}
	}

	public override void TakeHit () {
		IncrementPhase ();
		// The phase advances before health drops. Health is never taken below 0, and defeat is not
		// handled here.
		currentHealth--;
		if (currentHealth < 0) {
			currentHealth = 0;
		}
		isBeingHit = true;
		nextAction = Enums.VeigarActions.None;
		currentTime = 0;
	}

	public override void IncrementPhase () {
		StopAttacks ();
		currentPhase++;
		// With three phases, further hits leave the fight in phase 3 but restart its cycle count
		// and action index.
		if (currentPhase > phases.Length) {
			currentPhase = phases.Length;
		}
		currentActionIndex = 0;
		numCyclesInPhase = 0;
		nextAction = Enums.VeigarActions.None;

		if (poroMovement != null) {
			// numPorosToGrabPerPhase is indexed like phases, so it needs an entry for every phase.
			poroMovement.numPorosToGrabbableRange = numPorosToGrabPerPhase[currentPhase - 1];
		}
	}

	public override void StopAttacks () {
		// Before the first phase there is nothing to stop. After it, the burst behaviour is turned
		// off and every pooled primordialBurst object is unspawned.
		if (currentPhase >= 1) {
			if (primordialBurst.enabled) {
				primordialBurst.enabled = false;
			}
			nextAction = Enums.VeigarActions.None;
			PrefabManager.instance.ObjectPool ("primordialBurst").UnspawnAll ();
		}
	}
}
