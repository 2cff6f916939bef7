/*
 * Keeps a named shadow object at a fixed height, either the player's shadow height or baseY, in
 * world space or relative to the root. Awake finds the shadow, and OnEnable hooks SoftUpdate into
 * both the final update and final pause lists, so the shadow stays placed while paused.
 */
using Enums;
using UnityEngine;

public class ShadowBehavior : MonoBehaviour {
	public bool followBlitz = false;
	public bool followParent = false;
	public float baseY = 0f;
	public string shadowName = "shadow";

	private Transform parentTransform;
	[HideInInspector]
	public Transform shadowTransform;

	void Awake() {
		// Climbs to the topmost ancestor so the shadow can be found anywhere under the root, not
		// only under this object.
		parentTransform = transform;
		while (parentTransform.parent != null) {
			parentTransform = parentTransform.parent;
		}
		shadowTransform = parentTransform.FindChildRecursive(shadowName);
	}

	void OnEnable() {
		SoftPauseScript.instance.AddToHandler(UpdateType.FinalSoftUpdate, SoftUpdate);
		SoftPauseScript.instance.AddToHandler(UpdateType.FinalSoftPause, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(UpdateType.FinalSoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler(UpdateType.FinalSoftPause, SoftUpdate);
	}

	/// <summary>
	/// Only Y is rewritten; X and Z keep their current values.
	/// </summary>
	void SoftUpdate(GameObject dispatcher) {
		if (followBlitz) {
			if (followParent) {
				// Subtracting the root's world Y turns the player's world shadow height into a
				// local offset.
				shadowTransform.localPosition = new Vector3(shadowTransform.localPosition.x, PlayerAnimationController.instance.ShadowY(false) - parentTransform.position.y, shadowTransform.localPosition.z);
			} else {
				shadowTransform.position = new Vector3(shadowTransform.position.x, PlayerAnimationController.instance.ShadowY(false), shadowTransform.position.z);
			}
		} else if (followParent) {
			shadowTransform.localPosition = new Vector3(shadowTransform.localPosition.x, baseY, shadowTransform.localPosition.z);
		} else {
			shadowTransform.position = new Vector3(shadowTransform.position.x, baseY, shadowTransform.position.z);
		}
	}
}
