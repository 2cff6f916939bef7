using UnityEngine;

/// <summary>
/// An animation controller whose sprite parts can all be paused and resumed together.
/// </summary>
public abstract class DynamicAnimationController : MonoBehaviour {
	public abstract void PauseAllAnimations();
	public abstract void ResumeAllAnimations();
}
