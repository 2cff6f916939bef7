/*
 * Runs Annie's boss fight as a script of actions for each phase. SetNewAction takes the next entry
 * of the current phase, sets a countdown from the matching timeBefore field, and SoftUpdate counts
 * down and calls ExecuteAction, which enables the behavior component for that action. Those
 * behaviors call SetNewAction when they finish, which keeps the loop going. TakeHit moves to the
 * next phase through IncrementPhase, which stops running attacks, resets the action index and
 * cycle count, and sets up poro movement for the new phase.
 */
using UnityEngine;

public class AnnieBossManager : BossAttackManager {
	public static AnnieBossManager instance { get { return mInstance; } }
	private static AnnieBossManager mInstance;

	public float timeBeforeNewPhase;
	public float timeBeforeSummon;
	public float timeBeforeDisintegrate;
	public float timeBeforeTibbers;
	public float timeBeforeShield;
	public float timeBeforeHop;
	public float timeBeforeIncinerate;
	/// <summary>
	/// Read with currentPhase - 1, so it needs at least one entry for each element of phases.
	/// </summary>
	public int[] numPorosToGrabPerPhase;

	public AnnieActionPhase[] phases;

	public AnnieSummonPorosBehavior summon;
	private AnnieDisintegrateBehavior disintegrate;
	private AnnieTibbersBehavior tibbers;
	private AnnieMoltenShieldChargeBehavior shield;
	private AnnieScreenHopBehavior hop;
	private AnnieIncinerateBehavior incinerate;
	private AnnieMoveTowardsPlayerBehavior poroMovement;
	private AnnieCollisionBehavior collision;

	/// <summary>
	/// Position of the next entry to queue in the current phase; 0 means the phase has just
	/// started, which selects the timeBeforeNewPhase delay.
	/// </summary>
	private int currentActionIndex;

	private Enums.AnnieActions _nextAction;
	public Enums.AnnieActions nextAction { get { return _nextAction; } set { _nextAction = value; } }
	
	private float currentTime;
	

	void Awake () {
		mInstance = this;
		summon = GetComponent<AnnieSummonPorosBehavior>();
		disintegrate = GetComponent<AnnieDisintegrateBehavior>();
		tibbers = GetComponent<AnnieTibbersBehavior>();
		shield = GetComponent<AnnieMoltenShieldChargeBehavior>();
		hop = GetComponent<AnnieScreenHopBehavior>();
		incinerate = GetComponent<AnnieIncinerateBehavior>();
		poroMovement = GetComponent<AnnieMoveTowardsPlayerBehavior>();
		collision = GetComponent<AnnieCollisionBehavior> ();
	}

	void OnEnable () {
		mInstance = this;
		currentHealth = maxHealth;
		// currentPhase is 1-based: every phase lookup reads phases[currentPhase - 1], so it has to
		// reach at least 1 before SetNewAction runs.
		currentPhase = 0;
		IncrementPhase (); //Do this just to activate all the right things from the start.
		SetNewAction ();

		ControlsManager.StartInitialControlSequence ();

		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate (GameObject dispatcher) {
		if (nextAction != Enums.AnnieActions.None) {
			// The countdown runs only while an action is queued; ExecuteAction clears nextAction,
			// which halts it until SetNewAction queues the next one.
			currentTime -= Time.deltaTime;
			if (currentTime <= 0) {
				ExecuteAction ();
			}
		}
	}

	public override void SetNewAction () {
		if (enabled) {
			AnnieActionPhase currentPhaseActions = phases[currentPhase - 1];
			// Once every entry has been used, the index goes back to 0, one more cycle is counted,
			// and the method calls itself to pick entry 0 of the new cycle.
			if (currentActionIndex >= currentPhaseActions.Length) {
				currentActionIndex = 0;
				numCyclesInPhase++;
				SetNewAction ();
				return;
			}

			nextAction = currentPhaseActions[currentActionIndex];
			// Summon and tibbers actions run only in the first cycle of a phase; later cycles skip
			// them, and a phase made only of such actions then stays idle.
			if (numCyclesInPhase > 0 && (nextAction == Enums.AnnieActions.SummonPoros || nextAction == Enums.AnnieActions.TibbersBack || nextAction == Enums.AnnieActions.TibbersFront)) {
				if (System.Array.Exists (currentPhaseActions.actions, action => action != Enums.AnnieActions.SummonPoros && action != Enums.AnnieActions.TibbersBack && action != Enums.AnnieActions.TibbersFront)) {
					// The Exists check above guarantees a runnable entry, so skipping and calling
					// again always ends, even across another wrap.
					currentActionIndex++;
					SetNewAction ();
				}
				else {
					nextAction = Enums.AnnieActions.None;
				}
				return;
			}

			// Example with a phase of [SummonPoros, Disintegrate]: first call gives SummonPoros
			// after timeBeforeNewPhase; the next gives Disintegrate after timeBeforeDisintegrate;
			// after the wrap SummonPoros is skipped and Disintegrate comes again, still with
			// timeBeforeDisintegrate, since its index is 1.
			if (currentActionIndex != 0) {
				switch (nextAction) {
				case Enums.AnnieActions.SummonPoros:
					currentTime = timeBeforeSummon;
					break;
				case Enums.AnnieActions.Disintegrate:
					currentTime = timeBeforeDisintegrate;
					break;
				case Enums.AnnieActions.TibbersBack:
				case Enums.AnnieActions.TibbersFront:
					currentTime = timeBeforeTibbers;
					break;
				case Enums.AnnieActions.MoltenShield:
					currentTime = timeBeforeShield;
					break;
				case Enums.AnnieActions.Hop:
					currentTime = timeBeforeHop;
					break;
				case Enums.AnnieActions.Incinerate:
					currentTime = timeBeforeIncinerate;
					break;
				}
			}
			else {
				currentTime = timeBeforeNewPhase;
			}
				
			// The collision box is re-enabled for every queued action, except in phases that
			// contain TibbersFront.
			if (!CurrentPhaseContains (Enums.AnnieActions.TibbersFront)) {
				collision.ReenableBox();
			}

			currentActionIndex++;
		}
	}

	protected override void ExecuteAction () {
		if (nextAction != Enums.AnnieActions.None) {
			switch (nextAction) {
			case Enums.AnnieActions.SummonPoros:
				summon.enabled = true;
				break;
			case Enums.AnnieActions.Disintegrate:
				disintegrate.enabled = true;
				break;
			case Enums.AnnieActions.TibbersBack:
				tibbers.tibbersRelativeX = -1.2f;
				tibbers.enabled = true;
				break;
			case Enums.AnnieActions.TibbersFront:
				tibbers.tibbersRelativeX = 1.5f;
				tibbers.enabled = true;
				break;
			case Enums.AnnieActions.MoltenShield:
				shield.enabled = true;
				break;
			case Enums.AnnieActions.Hop:
				hop.enabled = true;
				break;
			case Enums.AnnieActions.Incinerate:
				incinerate.enabled = true;
				break;
			}
			// Clearing the action stops the SoftUpdate countdown until the enabled behavior asks
			// for the next action.
			nextAction = Enums.AnnieActions.None;
		}
	}

	/// <summary>
	/// The phase moves forward before health is lowered, and health is kept at 0 or above. With
	/// nextAction None and currentTime 0, the manager stays idle until SetNewAction is called
	/// again.
	/// </summary>
	public override void TakeHit () {
		IncrementPhase ();
		currentHealth--;
		if (currentHealth < 0) {
			currentHealth = 0;
		}
		isBeingHit = true;
		nextAction = Enums.AnnieActions.None;
		currentTime = 0;
	}

	public override void IncrementPhase () {
		StopAttacks ();
		currentPhase++;
		// Hits after the last phase keep currentPhase on it, so that phase's setup simply runs
		// again.
		if (currentPhase > phases.Length) {
			currentPhase = phases.Length;
		}
		currentActionIndex = 0;
		numCyclesInPhase = 0;
		nextAction = Enums.AnnieActions.None;

		AnnieActionPhase currentPhaseActions = phases[currentPhase - 1];
		if (poroMovement != null) {
			// Poro-driven movement is turned off in any phase that includes Hop.
			poroMovement.enabled = !currentPhaseActions.Contains(Enums.AnnieActions.Hop);
			poroMovement.numPorosToGrabbableRange = numPorosToGrabPerPhase[currentPhase - 1];
		}
	}

	public override void StopAttacks () {
		// Skipped while currentPhase is 0, when nothing has started and phases[currentPhase - 1]
		// would be out of range.
		if (currentPhase >= 1) {
			if (disintegrate.enabled) {
				disintegrate.enabled = false;
			}
			if (tibbers.enabled) {
				tibbers.enabled = false;
			}
			if (shield.enabled) {
				shield.enabled = false;
			}
			if (hop.enabled) {
				hop.enabled = false;
			}
			if (incinerate.enabled) {
				incinerate.enabled = false;
			}
			GetComponent<AnnieMoltenShieldBehavior>().isOn = false;
			nextAction = Enums.AnnieActions.None;
			GameObject tibbersObj = GameObject.Find ("tibbers(Clone)");
			if (tibbersObj != null) {
				tibbersObj.GetComponent<TibbersBehavior>().enabled = false;
				// Called from IncrementPhase before the increment, so this still checks the phase
				// that is ending.
				AnnieActionPhase currentPhaseActions = phases [currentPhase - 1];
				// In a TibbersBack phase, a tibbers clone still present is sent over 0.5 s, along
				// x only, to its own destination offset from the player.
				if (currentPhaseActions.Contains (Enums.AnnieActions.TibbersBack)) {
					MoveToPositionRelativeToTargetBehavior moveToPosition = tibbersObj.GetComponent<MoveToPositionRelativeToTargetBehavior>();
					moveToPosition.target = ChampionManager.instance.playerTransform;
					moveToPosition.timeToArriveAtDestination = 0.5f;
					moveToPosition.relativeDestination = new Vector3(tibbersObj.GetComponent<TibbersGrowingMovementBehavior>().destinationXRelativeToPlayer, 0, 0);
					moveToPosition.moveX = true;
					moveToPosition.moveY = false;
					moveToPosition.moveZ = false;
					moveToPosition.enabled = true;
				}
			}
			PrefabManager.instance.ObjectPool ("disintegrateShot").UnspawnAll ();
			PrefabManager.instance.ObjectPool ("warning").UnspawnAll ();
		}
	}

	/// <summary>
	/// Needs currentPhase to be at least 1, like every other phase lookup.
	/// </summary>
	public bool CurrentPhaseContains (Enums.AnnieActions action) {
		return (phases [currentPhase - 1].Contains (action));
	}
}
