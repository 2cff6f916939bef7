/*
 * Singleton boss manager that steps through per-phase action lists. SetNewAction chooses the next
 * action and its delay, SoftUpdate counts that delay down, and ExecuteAction enables the matching
 * behavior component. TakeHit advances the phase, lowers health and cancels the pending action.
 * IncrementPhase stops attacks, caps the phase at phases.Length, resets the list position and sets
 * the poro requirement. Phases are 1-based, so each per-phase array is read at currentPhase − 1.
 */
using UnityEngine;

public class LuluBossManager : BossAttackManager {
	/// <summary>
	/// The instance is set in both Awake and OnEnable, so the most recently enabled manager is the
	/// one returned.
	/// </summary>
	private static LuluBossManager mInstance;

	public float timeBeforeNewPhase;
	public float timeBeforeSummon;
	public float timeBeforeWhimsy;
	public float timeBeforeShield;
	public int[] numPorosToGrabPerPhase;
	public LuluActionPhase[] phases;

	private LuluSummonPorosBehavior summon;
	private LuluWhimsyShootingBehavior whimsy;
	private LuluShieldPorosBehavior shield;
	private LuluSlowBlitzBehavior slow;
	public int[] shieldsPerPhase;
	private LuluMoveTowardsPlayerBehavior poroMovement;
	private LuluCollisionBehavior collision;

	private int currentActionIndex;
	private Enums.LuluActions nextAction;
	private float currentTime;
	private PlayerMovementBehavior playerMovement;

	public static LuluBossManager instance {
		get {
			return mInstance;
		}
	}

	private void Awake() {
		mInstance = this;
		summon = GetComponent<LuluSummonPorosBehavior>();
		whimsy = GetComponent<LuluWhimsyShootingBehavior>();
		shield = GetComponent<LuluShieldPorosBehavior>();
		slow = GetComponent<LuluSlowBlitzBehavior>();
		poroMovement = GetComponent<LuluMoveTowardsPlayerBehavior>();
		collision = GetComponent<LuluCollisionBehavior>();
		playerMovement = ChampionManager.instance.player.GetComponent<PlayerMovementBehavior>();
	}

	private void OnEnable() {
		mInstance = this;
		currentHealth = maxHealth;
		// The phase is reset to 0 and then incremented to 1 before SetNewAction runs. This order
		// matters, because SetNewAction reads phases[currentPhase − 1].
		currentPhase = 0;

		IncrementPhase();
		SetNewAction();

		if (poroMovement != null) {
			poroMovement.enabled = true;
		}

		ControlsManager.StartInitialControlSequence();

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher) {
		// The countdown runs only while an action is pending. ExecuteAction and TakeHit clear the
		// action, which stops it.
		if (nextAction != Enums.LuluActions.None) {
			currentTime -= Time.deltaTime;
			if (currentTime <= 0f) {
				ExecuteAction();
			}
		}
	}

	public override void SetNewAction() {
		if (enabled) {
		    // From phase 2 on, the blitz is slowed if pix has not been punched this phase and the
		    // player is at full speed.
		    if (!PixAnimationController.instance.hasBeenPunchedThisPhase && currentPhase > 1 && playerMovement.speedFactor >= 1f) {
		        SlowBlitz();
		    }

            LuluActionPhase currentPhaseActions = phases[currentPhase - 1];

		    // Past the end of the list, the position wraps to 0, the cycle count goes up, and the
		    // recursive call picks the first entry.
		    if (currentActionIndex >= currentPhaseActions.Length) {
                currentActionIndex = 0;
			    numCyclesInPhase++;

			    SetNewAction();
		    } else {
                nextAction = currentPhaseActions[currentActionIndex];

                // If you're into the second time through the sequence, don't bother summoning poros
                if (numCyclesInPhase > 0 && nextAction == Enums.LuluActions.SummonPoros) {
                    // If the sequence has other actions, skip to the next one
                    if (System.Array.Exists(currentPhaseActions.actions, action => action != Enums.LuluActions.SummonPoros)) {
                        currentActionIndex++;
                        SetNewAction();
                    } else {
                        nextAction = Enums.LuluActions.None;
                    }
                } else {
                    // Index 0 leaves currentTime as it is, so the first entry of a pass fires once
                    // whatever remains of the countdown reaches zero.
                    if (currentActionIndex != 0) {
                        switch (nextAction) {
                            case Enums.LuluActions.SummonPoros:
                                currentTime = timeBeforeSummon;
                                break;
                            case Enums.LuluActions.Whimsy:
                                currentTime = timeBeforeWhimsy;
                                break;
                            case Enums.LuluActions.ShieldPoros:
                                // The shield delay is tripled on the first pass through a phase.
                                // For example, 2 seconds becomes 6 seconds the first time and
                                // stays 2 seconds after that.
                                currentTime = timeBeforeShield * (numCyclesInPhase == 0 ? 3 : 1);
                                break;
                        }
                    }

        	        // The collision box is re-enabled for each action that is chosen, and the
        	        // index then points at the next entry.
        	        collision.ReenableBox();

                    currentActionIndex++;
                }
            }
        }
	}

	protected override void ExecuteAction() {
		if (nextAction != Enums.LuluActions.None) {
		    switch (nextAction) {
		        case Enums.LuluActions.SummonPoros:
		            summon.enabled = true;
		            break;
		        case Enums.LuluActions.Whimsy:
		            whimsy.enabled = true;
		            break;
		        case Enums.LuluActions.ShieldPoros:
		            // The shield count comes from the per-phase array, which uses the same 1-based
		            // phase as phases.
		            shield.numShields = shieldsPerPhase[currentPhase - 1];
		            shield.enabled = true;
		            break;
		    }

			// Clearing the action stops the countdown in SoftUpdate until SetNewAction queues
			// another one.
			nextAction = Enums.LuluActions.None;
		}
	}

	public void SlowBlitz() {
	    if (currentPhase >= 2 && slow != null) {
            slow.enabled = true;
	    }
    }

	public override void TakeHit() {
		// IncrementPhase runs first, which also stops the attacks. Health is floored at 0, and no
		// new action is chosen here.
		IncrementPhase();
		currentHealth--;
		if (currentHealth < 0) {
			currentHealth = 0;
		}
		isBeingHit = true;
		nextAction = Enums.LuluActions.None;
		currentTime = 0f;
        PixAnimationController.instance.hasBeenPunchedThisPhase = false;
	}

    public override void IncrementPhase() {
		StopAttacks();

        currentPhase++;
        // Hits beyond the last phase keep the boss in the last phase, so phases[currentPhase − 1]
        // stays in range.
        if (currentPhase > phases.Length) {
            currentPhase = phases.Length;
        }
        currentActionIndex = 0;
        numCyclesInPhase = 0;
        nextAction = Enums.LuluActions.None;

        if (poroMovement != null) {
            // numPorosToGrabPerPhase must have at least phases.Length entries, because it is
            // indexed by the capped phase.
            poroMovement.numPorosToGrabbableRange = numPorosToGrabPerPhase[currentPhase - 1];
        }
    }

	public override void StopAttacks() {
		if (whimsy.enabled) {
			whimsy.enabled = false;
		}

		if (shield.enabled) {
			shield.enabled = false;
		}

		if (slow.enabled) {
			slow.enabled = false;
		}

		// Pix is moved back to Lulu unless it was punched this phase.
		if (!PixAnimationController.instance.hasBeenPunchedThisPhase) {
			LuluAnimationController.instance.MovePixToLulu();
		}

		nextAction = Enums.LuluActions.None;

		// The player's speed factor is set back to 1 and the Pix slow-down sequence is stopped.
		// Then every whimsy shot and missile is returned to its pool.
		ChampionManager.instance.player.GetComponent<PlayerMovementBehavior>().speedFactor = 1f;
		PlayerAnimationController.instance.PlayPixSlowDownSequence(false);

		PrefabManager.instance.ObjectPool("whimsyShot").UnspawnAll();
		PrefabManager.instance.ObjectPool("missile").UnspawnAll();
    }
}
