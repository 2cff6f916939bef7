/*
 * Copies the target's world position onto this object on each soft update, but only on the flagged
 * axes; the other axes keep their current values. target must be assigned before the component is
 * enabled.
 */
using UnityEngine;

public class MirrorTargetBehavior : MonoBehaviour {

	public bool mirrorX;
	public bool mirrorY;
	public bool mirrorZ;
	public Transform target;
	
	private Transform myTransform;
	
	void Awake () {
		myTransform = transform;
	}
	
	void OnEnable () {
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate (GameObject dispatcher) {
		myTransform.position = new Vector3(mirrorX ? target.position.x : myTransform.position.x, mirrorY ? target.position.y : myTransform.position.y, mirrorZ ? target.position.z : myTransform.position.z);
	}
}
