/*
 * Stuns the parent of any object named "hole hit box" entering this trigger.
 */
using UnityEngine;

public class MudCollisionBehavior : MonoBehaviour {
	void OnTriggerEnter(Collider trig) {
		if(trig.name.Contains("hole hit box")) {
			//stun the minion
			StunnedBehavior stun = trig.transform.parent.GetComponent<StunnedBehavior>();
			stun.enabled = true;
		}
	}
}
