using UnityEngine;

/// <summary>
/// Shared state of a phase-driven boss fight. Each boss's manager keeps its own phases of actions
/// and runs them; the fight starts when the manager is enabled.
/// </summary>
public abstract class BossAttackManager : MonoBehaviour {
	public int maxHealth;

	[HideInInspector]
	public int currentHealth;
	// 1-based: phase 1 reads phases[0].
	[HideInInspector]
	public int currentPhase;
	[HideInInspector]
	public int numCyclesInPhase;
	// Set by TakeHit, cleared when the boss has landed back in its lane.
	[HideInInspector]
	public bool isBeingHit;

	public abstract void SetNewAction();
	protected abstract void ExecuteAction();
	public abstract void TakeHit();
	public abstract void IncrementPhase();
	public abstract void StopAttacks();
}
