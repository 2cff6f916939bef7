/*
 * Drives the Jinx boss through the action list of its current phase: SetNewAction picks the next
 * action and its delay, SoftUpdate counts the delay down, and ExecuteAction enables the matching
 * behavior. Behaviors such as the chomper toss call SetNewAction back when done, keeping the loop
 * going. Each hit advances the phase, capped at the last, and stops running attacks. Phases are
 * 1-based, so phase n reads index n − 1 of each per-phase array.
 */
using UnityEngine;
using System.Collections.Generic;

public class JinxBossManager : BossAttackManager {	
	private static JinxBossManager mInstance;

	public float timeBeforeNewPhase;
	public float timeBeforeSummon, timeBeforeStunGun, timeBeforeChompersSlow, timeBeforeChompersFast, timeBeforeMovement;
	public int[] numPorosToGrabPerPhase;
	public JinxActionPhase[] phases;
	public float[] stunGunSpeedModifiers;

	private JinxSummonPorosBehavior summon;
	private JinxShootingBehavior shoot;
	private JinxTossChomperBehavior chomper;
	private JinxMoveIntoGrabbableRangeBehavior move;
	private JinxMoveTowardsPlayerBehavior poroMovement;

	private int currentActionIndex;
	private Enums.JinxActions nextAction;
	private float currentTime;
	
	public static JinxBossManager instance {
		get {
			return mInstance;
		}
	}

	void Awake () {
		mInstance = this;
		summon = GetComponent<JinxSummonPorosBehavior>();
		shoot = GetComponent<JinxShootingBehavior>();
		chomper = GetComponent<JinxTossChomperBehavior>();
		move = GetComponent<JinxMoveIntoGrabbableRangeBehavior>();
		poroMovement = GetComponent<JinxMoveTowardsPlayerBehavior>();
	}

	void OnEnable () {
		mInstance = this;
		
		currentHealth = maxHealth;

		// Resetting to 0 and incrementing starts phase 1 with a fresh action index and cycle
		// count.
		currentPhase = 0;
		IncrementPhase();
		SetNewAction();

		if (poroMovement != null) {
			poroMovement.enabled = true;
		}

		ControlsManager.StartInitialControlSequence();

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate (GameObject dispatcher) {
		if (nextAction != Enums.JinxActions.None) {
			currentTime -= Time.deltaTime;
			if (currentTime <= 0) {
				ExecuteAction();
			}
		}
	}

	public override void SetNewAction () {
		if (enabled) {
			JinxActionPhase phase = phases[currentPhase - 1];

			// In a three-action phase, index 3 wraps to 0, counts a cycle and retries, so the
			// first action gets the new-phase delay again.
			if (currentActionIndex >= phase.Length) {
				currentActionIndex = 0;
				numCyclesInPhase += 1;
				SetNewAction();
				return;
			}

			nextAction = phase[currentActionIndex];

			// Summoning happens only on the first cycle; it is skipped later, and a phase holding
			// only summons goes idle.
			if (numCyclesInPhase > 0 && nextAction == Enums.JinxActions.SummonPoros) {
				if (System.Array.Exists(phase.actions, action => action != Enums.JinxActions.SummonPoros)) {
					currentActionIndex += 1;
					SetNewAction();
					return;
				} else {
					nextAction = Enums.JinxActions.None;
					return;
				}
			}

			// The first action of each cycle waits timeBeforeNewPhase, whatever its kind.
			if (currentActionIndex == 0) {
				currentTime = timeBeforeNewPhase;
			} else {
				switch (nextAction) {
				case Enums.JinxActions.SummonPoros:
					currentTime = timeBeforeSummon;
					break;
				case Enums.JinxActions.ShootStunGun:
					currentTime = timeBeforeStunGun;
					break;
				case Enums.JinxActions.SummonChompers:
					// Phase 2 uses the slow chomper delay; other phases use the fast one.
					currentTime = currentPhase == 2 ? timeBeforeChompersSlow : timeBeforeChompersFast;
					break;
				case Enums.JinxActions.MoveIntoRange:
					currentTime = timeBeforeMovement;
					break;
				default:
					break;
				}
			}

			// Advanced after scheduling, so the index points past the action just chosen.
			currentActionIndex += 1;
		}
	}

	protected override void ExecuteAction () {
		if (nextAction != Enums.JinxActions.None) {
			switch (nextAction) {
			case Enums.JinxActions.SummonPoros:
				summon.enabled = true;
				break;
			case Enums.JinxActions.ShootStunGun:
				shoot.modifier = stunGunSpeedModifiers[currentPhase - 1];
				shoot.enabled = true;
				break;
			case Enums.JinxActions.SummonChompers:
				chomper.lanes = new List<int>();
				int ourLane = LaneManager.instance.ClosestLaneIndexToObject(ChampionManager.instance.playerTransform);
				chomper.lanes.Add(ourLane);
				// From phase 3 a second chomper targets a neighbor lane: lanes 1 and 5 take 2 and
				// 4; otherwise +1 if the player's last move was not up, −1 if it was, e.g. lane 3
				// after moving up adds lane 2.
				if (BossManager.instance.currentBoss == Enums.BossType.Jinx && currentPhase > 2) {
					if (ourLane == 1) {
						chomper.lanes.Add(2);
					} else if (ourLane == 5) {
						chomper.lanes.Add(4);
					} else {
						chomper.lanes.Add(ourLane + (ChampionManager.instance.player.GetComponent<PlayerMovementBehavior>().lastDirectionWasUp == false ? 1 : -1));
					}
				}
				chomper.enabled = true;
				break;
			case Enums.JinxActions.MoveIntoRange:
				// Phase 1 stays in range for 0, later phases for 1.
				move.timeToStayInRange = currentPhase <= 1 ? 0 : 1;
				move.enabled = true;
				break;
			default:
				break;
			}

			// Cleared so SoftUpdate stops counting until the next SetNewAction.
			nextAction = Enums.JinxActions.None;
		}
	}

	public override void TakeHit () {
		// The phase advances before health drops; health is floored at 0.
		IncrementPhase();
		currentHealth -= 1;
		if (currentHealth < 0) {
			currentHealth = 0;
		}
		isBeingHit = true;
		nextAction = Enums.JinxActions.None;
		currentTime = 0;
		StopAttacks();
	}

	public override void IncrementPhase () {
		currentPhase += 1;
		if (currentPhase > phases.Length) {
			currentPhase = phases.Length;
		}
		currentActionIndex = 0;
		numCyclesInPhase = 0;
		nextAction = Enums.JinxActions.None;

		if (poroMovement != null) {
			// Phases above 5 set a decrement time of 1 instead of 2, and each phase sets its own
			// grab count.
			poroMovement.timeToDecrementPoro = currentPhase > 5 ? 1 : 2;
			poroMovement.numPorosToGrabbableRange = numPorosToGrabPerPhase[currentPhase - 1];
		}
	}

	public override void StopAttacks () {
		if (shoot.enabled == true) {
			shoot.enabled = false;
		}
		if (chomper.enabled == true) {
			chomper.enabled = false;
		}
		nextAction = Enums.JinxActions.None;

		PrefabManager.instance.ObjectPool("missile").UnspawnAll();

		GameObject[] chompers = GameObject.FindGameObjectsWithTag("chomper");
		for (int i = 0; i < chompers.Length; i++) {
			// Every tagged chomper stops moving and switches to its unspawn-after-animation
			// behavior.
			chompers[i].GetComponent<TossedChomperMovementBehavior>().enabled = false;
			chompers[i].GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
		}
	}

	public static void ClearInstance () {
		mInstance = null;
	}
}
