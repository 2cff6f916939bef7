using UnityEngine;

/// <summary>
/// Drives the boss fight: each phase holds a list of actions run in order, with a delay before
/// each. The parrley keeps firing on its own for as long as its phase lasts.
/// </summary>
public class GangplankBossManager : BossAttackManager {
	public static GangplankBossManager instance { get { return mInstance; } }
	private static GangplankBossManager mInstance;

	public float timeBeforeNewPhase;
	public float timeBeforeSummon;
	public float timeBeforeParrley;
	public float timeBeforeCannonBarrage;
	public int[] numPorosToGrabPerPhase;

	public GangplankActionPhase[] phases;

	private GangplankSummonPorosBehavior summon;
	private GangplankParrleyBehavior parrley;
	private GangplankCannonBarrageBehavior barrage;
	private GangplankMoveTowardsPlayerBehavior poroMovement;
	private GangplankCollisionBehavior collision;

	private int currentActionIndex;
	private Enums.GangplankActions nextAction;
	private float currentTime;

	void Awake () {
		mInstance = this;
		summon = GetComponent<GangplankSummonPorosBehavior>();
		parrley = GetComponent<GangplankParrleyBehavior>();
		barrage = GetComponent<GangplankCannonBarrageBehavior>();
		poroMovement = GetComponent<GangplankMoveTowardsPlayerBehavior>();
		collision = GetComponent<GangplankCollisionBehavior>();
	}

	void OnEnable () {
		mInstance = this;
		currentHealth = maxHealth;
		// currentPhase is set to 0 first so this call moves it to phase 1 and applies its
		// settings.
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
		if (nextAction != Enums.GangplankActions.None) {
			currentTime -= Time.deltaTime;
			if (currentTime <= 0) {
				ExecuteAction ();
			}
		}
	}

	public override void SetNewAction () {
		if (enabled) {
			GangplankActionPhase currentPhaseActions = phases[currentPhase - 1];
			// Past the end of the list the index wraps and a new cycle in the phase begins.
			if (currentActionIndex >= currentPhaseActions.Length) {
				currentActionIndex = 0;
				numCyclesInPhase++;
				SetNewAction ();
				return;
			}

			nextAction = currentPhaseActions[currentActionIndex];
			// Summons and the parrley start only in the first cycle of a phase; the parrley then
			// restarts itself. A phase without a cannon barrage, the only action that runs again,
			// waits afterwards.
			if (numCyclesInPhase > 0 && (nextAction == Enums.GangplankActions.SummonPoros || nextAction == Enums.GangplankActions.Parrley)) {
				if (currentPhaseActions.Contains (Enums.GangplankActions.CannonBarrage)) {
					currentActionIndex++;
					SetNewAction ();
				}
				else {
					nextAction = Enums.GangplankActions.None;
				}
				return;
			}

			// Index 0 is the phase's first action and gets the longer timeBeforeNewPhase delay.
			if (currentActionIndex != 0) {
				switch (nextAction) {
				case Enums.GangplankActions.SummonPoros:
					currentTime = timeBeforeSummon;
					break;
				case Enums.GangplankActions.Parrley:
					currentTime = timeBeforeParrley;
					break;
				case Enums.GangplankActions.CannonBarrage:
					currentTime = timeBeforeCannonBarrage;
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
		if (nextAction != Enums.GangplankActions.None) {
			Enums.GangplankActions action = nextAction;
			nextAction = Enums.GangplankActions.None;
			switch (action) {
			case Enums.GangplankActions.SummonPoros:
				summon.enabled = true;
				break;
			case Enums.GangplankActions.Parrley:
				parrley.hasPlayedClickSoundThisPhase = false;
				parrley.enabled = true;
				// The parrley runs alongside the other actions, so the next one is queued at once.
				SetNewAction ();
				break;
			case Enums.GangplankActions.CannonBarrage:
				barrage.enabled = true;
				break;
			}
		}
	}

	/// <summary>
	/// Each hit advances a phase, stops attacks and clears the queue; health is clamped at 0.
	/// </summary>
	public override void TakeHit () {
		IncrementPhase ();
		currentHealth--;
		if (currentHealth < 0) {
			currentHealth = 0;
		}
		isBeingHit = true;
		nextAction = Enums.GangplankActions.None;
		currentTime = 0;
	}

	public override void IncrementPhase () {
		StopAttacks ();
		currentPhase++;
		// Phases past the last one repeat the final phase.
		if (currentPhase > phases.Length) {
			currentPhase = phases.Length;
		}
		currentActionIndex = 0;
		numCyclesInPhase = 0;
		nextAction = Enums.GangplankActions.None;

		if (poroMovement != null) {
			poroMovement.numPorosToGrabbableRange = numPorosToGrabPerPhase[currentPhase - 1];
		}
	}

	public override void StopAttacks () {
		// Nothing to stop before the first phase is set.
		if (currentPhase >= 1) {
			if (parrley.enabled) {
				parrley.enabled = false;
			}
			barrage.enabled = false;
			nextAction = Enums.GangplankActions.None;
			PrefabManager.instance.ObjectPool ("parrley").UnspawnAll ();
			PrefabManager.instance.ObjectPool ("cannonballMarker").UnspawnAll ();
			PrefabManager.instance.ObjectPool ("cannonball").UnspawnAll ();
		}
	}

	public bool CurrentPhaseContains (Enums.GangplankActions action) {
		return (phases [currentPhase - 1].Contains (action));
	}
}
