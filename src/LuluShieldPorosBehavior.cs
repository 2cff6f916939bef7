/*
 * Picks up to numPoros shieldable poros from the lanes and keeps retrying each soft update until
 * enough are held. It then gives each chosen poro numShields shields, asks LuluBossManager for the
 * next action and disables itself. EndSelf switches those shields off again. Setting refreshList
 * makes the search and the activation run again on every tick that reaches them.
 */
using UnityEngine;
using System.Collections.Generic;

public class LuluShieldPorosBehavior : MonoBehaviour
{
	public int numPoros;
	public int numShields;
	public bool refreshList;
	public List<GameObject> shieldedPoros;
	private SpawnManager[] spawns;
    public bool canActivateShields;
    private bool hasActivatedShields;



    private void Awake() {
    	spawns = LaneManager.instance.spawns;
    }

	void OnEnable() {
        hasActivatedShields = false;
		canActivateShields = false;
		// Each enable starts from an empty selection and makes a first pick right away.
		shieldedPoros = new List<GameObject>();
        DeterminePoros();
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
        // Each call to DeterminePoros adds to the existing list rather than replacing it, so poros
        // found on later frames fill any remaining slots.
        if(shieldedPoros.Count <= numPoros) {
            if(!hasActivatedShields || refreshList) {
                DeterminePoros();
            }
        }
		// With numPoros at zero, this holds on the first tick, and activation proceeds with an
		// empty list.
		if(shieldedPoros.Count >= numPoros) {
			canActivateShields = true;
		}
		if(canActivateShields) {
            if(!hasActivatedShields || refreshList) {
                ActivateShields(true);
                LuluBossManager.instance.SetNewAction();
                enabled = false;
            }
		}
	}

	private void DeterminePoros() {
		List<GameObject> availablePoros = new List<GameObject>();
        for(int spawnManagerIndex = 0 ; spawnManagerIndex < spawns.Length ; spawnManagerIndex++) {
            List<GameObject> porosInLane = spawns[spawnManagerIndex].laneContents;
            for(int index = 0 ; index < porosInLane.Count ; index++) {
                GameObject poro = porosInLane[index];
                // This assumes every object whose name contains that text has both a
                // RunAwayFromPlayerBehavior and a ShieldedPoroBehavior.
                if(poro.name.Contains("poro(Clone)")){
                    switch(poro.GetComponent<RunAwayFromPlayerBehavior>().speedType) {
                        // Inside the switch, continue skips to the next poro in the lane, so
                        // Static and Mage poros are never chosen.
                        case Enums.PoroSpeed.Static: continue;
                        case Enums.PoroSpeed.Mage: continue;
                    }
                    if (poro.GetComponent<ShieldedPoroBehavior>().canBeShielded == true) {
                        availablePoros.Add(spawns[spawnManagerIndex].laneContents[index]);
                    }
                }
            }
        }
        // Poros already chosen are dropped from the candidates so that the appended picks cannot
        // duplicate them.
        for(int shieldedIndex = 0 ; shieldedIndex < shieldedPoros.Count ; shieldedIndex++) {
            availablePoros.Remove(shieldedPoros[shieldedIndex]);
        }
        // The candidates are reordered by ShuffleIntList, then appended until the list holds
        // numPoros.
        availablePoros.ShuffleIntList();
        for(int index = 0 ; index < availablePoros.Count ; index++) {
            GameObject poro = availablePoros[index];
            shieldedPoros.Add(poro);
            if(shieldedPoros.Count >= numPoros) {
                break;
            }
        }
        for(int index = numPoros ; index < shieldedPoros.Count ; index++) {
            shieldedPoros.RemoveAt(index);
        }
	}

    private void ActivateShields(bool activated) {
        for (int poroIndex = 0; poroIndex < shieldedPoros.Count; poroIndex++)
        {
            // Only poros that are active and have no parent are touched.
            if(shieldedPoros[poroIndex].activeSelf && shieldedPoros[poroIndex].transform.parent == null) {
                ShieldedPoroBehavior shieldBehavior = shieldedPoros[poroIndex].GetComponent<ShieldedPoroBehavior>();
                if(activated) {
                    // A shield that is already enabled is left alone, so its numShields is not
                    // reset. numShields is set before enabling so that the shield's OnEnable sees
                    // it.
                    if(!shieldBehavior.enabled) {
                        shieldBehavior.numShields = numShields;
                        shieldBehavior.enabled = true;
                    }
                } else {
                    shieldBehavior.enabled = false;
                }
            }
        }
        if(activated) {
            hasActivatedShields = true;
        }
    }

    public void EndSelf() {
        ActivateShields(false);
        enabled = false;
    }
}
