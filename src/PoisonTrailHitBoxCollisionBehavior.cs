/*
 * On each stay callback with a "poison trail hit box", a trail owned by the player restarts the
 * player's slow and queues a HitByBossAttackEvent. A trail owned by a poro that is not already
 * Poison turns every poro in that poro's lane to Poison and plays a sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoisonTrailHitBoxCollisionBehavior : MonoBehaviour {
	public float timeToSlowFor;

	private SlowPlayerBehavior playerSlow;
	
	void Awake() {
		playerSlow = ChampionManager.instance.player.GetComponent<SlowPlayerBehavior>();
	}
	
	void OnTriggerStay(Collider trig) {
		if(trig.name == "poison trail hit box") {
			Transform parent = trig.transform.parent;
			// Matches by name against the current player object.
			if(parent.name == ChampionManager.instance.player.name) {
				//turn off and on slow behavior
				playerSlow.enabled = false;
				playerSlow.timeToSlowFor = timeToSlowFor;
				playerSlow.enabled = true;
				
				//trigger skill
				EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
			}
			else if(parent.name == "poro(Clone)") {
				// Once the touching poro is Poison, later callbacks neither repeat the lane
				// conversion nor replay the sound.
				if(parent.GetComponent<IAmPoroBehavior>().poroType != Enums.SpecialPoroType.Poison) {
					//poison minion + minions of matching speed
					int laneNumber = parent.GetComponent<MoveToLaneBehavior>().currentLane;
					List<GameObject> poros = LaneManager.instance.spawns[laneNumber].laneContents;
					for(int i = 0; i < poros.Count; i++) {
						// The name check skips lane contents that are not poros.
						if(poros[i].name == "poro(Clone)") {
							poros[i].GetComponent<RunAwayFromPlayerBehavior>().SetType(Enums.SpecialPoroType.Poison, true);
						}
					}

                    //play sound
                    BPRSoundManager.instance.PlaySound(Constants.instance.POISONED_PORO_SOUND);
				}
			}
		}
	}
}
