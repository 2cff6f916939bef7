/*
 * Singleton boss controller that schedules VelKoz attacks from per-phase action lists.
 * SetNewAction picks the phase's next action and sets a countdown. SoftUpdate runs that countdown,
 * and ExecuteAction then enables the matching behavior. The behaviors shown call SetNewAction
 * again when they finish. TakeHit advances the phase, lowers health and drops the pending action.
 * After the first cycle of a phase, summons are skipped when the phase has other actions.
 */
using UnityEngine;

public class VelKozBossManager : BossAttackManager
{
	private static VelKozBossManager mInstance;
	
	public float timeBeforeNewPhase;
	
	public float timeBeforeSummon;
	public float timeBeforePlasmaFission;
	public float timeBeforeVoidRift;
	public float timeBeforeLifeformDisintegrationRay;
	
	public int[] numPorosToGrabPerPhase;
	
	public VelKozActionPhase[] phases;
	
	public VelKozSummonPorosBehavior summon;
	
	private VelKozPlasmaFissionBehavior plasmaFission;
	private VelKozVoidRiftBehavior voidRift;
	private VelKozLifeformDisintegrationRayBehavior lifeformDisintegrationRay;
	
	private VelKozMoveTowardsPlayerBehavior poroMovement;
	
	private VelKozCollisionBehavior collision;
	
	private int currentActionIndex;
	
	private Enums.VelKozActions _nextAction;
	
	private float currentTime;
	
	void Awake ()
	{
		// Set in both Awake and OnEnable, so instance points at the most recently enabled manager.
		mInstance = this;
		
		summon = GetComponent<VelKozSummonPorosBehavior>();
		
		plasmaFission = GetComponent<VelKozPlasmaFissionBehavior>();
		voidRift = GetComponent<VelKozVoidRiftBehavior>();
		lifeformDisintegrationRay = GetComponent<VelKozLifeformDisintegrationRayBehavior>();
		
		poroMovement = GetComponent<VelKozMoveTowardsPlayerBehavior>();
		
		collision = GetComponent<VelKozCollisionBehavior>();
	}
	
	void OnEnable()
	{
		mInstance = this;
		
		currentHealth = maxHealth;
		
		currentPhase = 0;
		// Phases are 1-based: starting from 0, this makes currentPhase 1, which reads phases[0].
		IncrementPhase();
		
		SetNewAction();
		
		ControlsManager.StartInitialControlSequence();
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void SoftUpdate(GameObject dispatcher)
	{
		// None means nothing is scheduled, so the countdown stands still.
		if (nextAction != Enums.VelKozActions.None)
		{
			currentTime -= Time.deltaTime;
			if (currentTime <= 0)
			{
				ExecuteAction();
			}
		}
	}
	
	public override void SetNewAction()
	{
		if (enabled)
		{
			VelKozActionPhase phase = phases[currentPhase - 1];
			
			// Past the end of the list, the index wraps to 0, another cycle is counted, and the
			// call recurses to pick the first action again.
			if (currentActionIndex >= phase.Length)
			{
				currentActionIndex = 0;
				numCyclesInPhase++;
				
				SetNewAction();
				
				return;
			}
			
			
			nextAction = phase[currentActionIndex];
			
			//check if we're still in the first cycle of a phase or if we've already spawned at least one enemy and skip summon if true
			if (numCyclesInPhase > 0 && nextAction == Enums.VelKozActions.SummonPoros)
			{
				//this is assuming that summon poros is always at the start of a phase
				if (System.Array.Exists(phase.actions, action => action != Enums.VelKozActions.SummonPoros))
				{
					//set to the next action in the queue
					currentActionIndex++;
					
					//set the new action based on this state
					SetNewAction();
					
					//return to avoid resetting values
					return;
				}
				else
				{
					//if summons are the only actions in our queue than set this phases action to none
					nextAction = Enums.VelKozActions.None;
				}
			}
			else
			{
				// Index 0 opens a cycle and waits timeBeforeNewPhase, while later entries wait
				// their own delay. Example: phase [SummonPoros, PlasmaFission]. The first cycle
				// schedules Summon after timeBeforeNewPhase, then PlasmaFission. On the wrap,
				// Summon is skipped and PlasmaFission is scheduled with timeBeforePlasmaFission,
				// because by then the index is 1. An action missing from the switch keeps the
				// previous currentTime.
				if (currentActionIndex != 0)
				{
					switch (nextAction)
					{
					case Enums.VelKozActions.SummonPoros:
						currentTime = timeBeforeSummon;
						break;
					case Enums.VelKozActions.PlasmaFission:
						currentTime = timeBeforePlasmaFission;
						break;
					case Enums.VelKozActions.VoidRift:
						currentTime = timeBeforeVoidRift;
						break;
					case Enums.VelKozActions.LifeformDisintegrationRay:
						currentTime = timeBeforeLifeformDisintegrationRay;
						break;
					}
				}
				else
				{
					currentTime = timeBeforeNewPhase;
				}
				
				collision.ReenableBox();
				
				// Advanced only when an action is actually scheduled, so the next call reads the
				// following entry.
				currentActionIndex++;
			}
		}
	}
	
	protected override void ExecuteAction()
	{
		if (nextAction != Enums.VelKozActions.None)
		{
			switch(nextAction)
			{
			case Enums.VelKozActions.SummonPoros:
				summon.enabled = true;
				break;
			case Enums.VelKozActions.PlasmaFission:
				plasmaFission.enabled = true;
				break;
			case Enums.VelKozActions.VoidRift:
				voidRift.enabled = true;
				break;
			case Enums.VelKozActions.LifeformDisintegrationRay:
				lifeformDisintegrationRay.enabled = true;
				break;
			}
			
			// Cleared after launching so SoftUpdate stops counting until the next SetNewAction.
			nextAction = Enums.VelKozActions.None;
		}
	}
	
	public override void TakeHit()
	{
		// Every hit moves to the next phase, which is clamped at the last one. Health is floored
		// at 0 below.
		IncrementPhase();
		
		currentHealth--;
		if (currentHealth < 0)
		{
			currentHealth = 0;
		}
		
		isBeingHit = true;
		
		nextAction = Enums.VelKozActions.None;
		currentTime = 0;
	}
	
	public override void IncrementPhase ()
	{
		StopAttacks();
		
		currentPhase++;
		
		// Example: with 3 phases, a hit in phase 3 keeps phase 3 but still resets the index and
		// cycle count, so the last phase restarts from its first action.
		if (currentPhase > phases.Length)
		{
			currentPhase = phases.Length;
		}
		
		currentActionIndex = 0;
		numCyclesInPhase = 0;
		nextAction = Enums.VelKozActions.None;
		
		if (poroMovement != null)
		{
			poroMovement.enabled = true;
			poroMovement.shouldMove = true;
			// Read 1-based like phases, so numPorosToGrabPerPhase needs at least as many entries
			// as phases.
			poroMovement.numPorosToGrabbableRange = numPorosToGrabPerPhase[currentPhase - 1];
		}
	}
	
	public override void StopAttacks()
	{
		// Before the first phase starts (currentPhase 0) this leaves nextAction alone, and
		// IncrementPhase clears it anyway.
		if (currentPhase >= 1)
		{
			nextAction = Enums.VelKozActions.None;
		}
		
		plasmaFission.enabled = false;
		voidRift.enabled = false;
		lifeformDisintegrationRay.enabled = false;
		
		PrefabManager.instance.ObjectPool("plasmaFission").UnspawnAll();
		PrefabManager.instance.ObjectPool("plasmaFissionVertical").UnspawnAll();
		PrefabManager.instance.ObjectPool("plasmaFissionReticle").UnspawnAll();
		
		PrefabManager.instance.ObjectPool("voidRift").UnspawnAll();
		
		BPRSoundManager.instance.StopSound(Constants.instance.VELKOZ_VOID_RIFT_SOUND);
		
		// The live ray is found by its clone name so its hit effect is removed before the pool
		// takes it back.
		GameObject velKozLaser = GameObject.Find("lifeformDisintegrationRay(Clone)");
		if (velKozLaser != null)
		{
			velKozLaser.GetComponent<LifeformDisintegrationRayCollisionBehavior>().DestroyHitEffect();
		}
		PrefabManager.instance.ObjectPool("lifeformDisintegrationRay").UnspawnAll();
		
		BPRSoundManager.instance.StopSound(Constants.instance.VELKOZ_DISINTEGRATION_RAY_SOUND);
		
		VelKozAnimationController.instance.PlayRunningAnimation();
	}
	
	public bool PhaseContains(Enums.VelKozActions action)
	{
		// Same 1-based phase lookup as SetNewAction, so it is valid only once a phase has started.
		return phases[currentPhase - 1].Contains(action);
	}
	
	public Enums.VelKozActions nextAction
	{
		get
		{
			return this._nextAction;
		}
		set
		{
			this._nextAction = value;
		}
	}
	
	public static VelKozBossManager instance
	{
		get 
		{
			return mInstance;
		}
	}
}
