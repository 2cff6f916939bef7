using UnityEngine;

/// <summary>
/// The "hit" part of Vel'Koz's void rift: while the rift is open (VelKozVoidRiftBehavior turns its
/// box on), it stuns the player who enters it.
/// </summary>
public class VoidRiftCollisionBehavior : MonoBehaviour {

	void OnTriggerEnter(Collider trig) {
		if(trig.name.Contains("projectile hit box")) {
			trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;

			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}
}
