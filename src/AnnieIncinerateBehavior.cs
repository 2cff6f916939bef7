/*
 * Sets one lane of poros on fire. After timeToWaitBeforeCast it checks lanes 1 to 5, and if every
 * lane holds something, it collects the lanes whose front object is a poro that is not fire type
 * and not squeezing. It moves Annie to one of those lanes at random through MoveToLaneBehavior,
 * and on arrival IncinerateLane makes every object in that lane a fire poro, plays the animation
 * and asks the manager for the next action. If the player was stunned at enable time and then
 * recovers, it gives up early.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnnieIncinerateBehavior : MonoBehaviour {

	public float timeToWaitBeforeCast;

	private Transform myTransform;
	private SpawnManager[] spawns;
	private StunnedBehavior playerStun;
	private List<int> validLanes;
	private float currentTime;
	private bool playerWasOnFire;

	private MoveToLaneBehavior laneMovement;
	private int lane;

	void Awake () {
		myTransform = transform;
		spawns = LaneManager.instance.spawns;
		playerStun = ChampionManager.instance.player.GetComponent<StunnedBehavior>();
		laneMovement = GetComponent<MoveToLaneBehavior>();
	}

	void OnEnable () {
		validLanes = new List<int>();
		currentTime = 0;
		// Records whether the player was stunned at the start; recovering from that stun ends the
		// cast before any lane is chosen.
		playerWasOnFire = playerStun.enabled;
		lane = 0;

		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate (GameObject dispatcher) {
		// 0 means no lane has been chosen yet; lanes in use here are 1 to 5.
		if (lane == 0) {
			currentTime += Time.deltaTime;
			if ((playerWasOnFire && !playerStun.enabled)) {
				AnnieBossManager.instance.SetNewAction();
				enabled = false;
			}
			else { 	
				if (currentTime >= timeToWaitBeforeCast) {
					bool adequateLunas = true;
					// Reads spawns[1] to spawns[5], so spawns needs at least six entries.
					for (int i = 1; i <= 5; i++) {
						List<GameObject> contents = spawns[i].laneContents;
						// Any empty lane stops this frame's check; the timer keeps running, so the
						// check is tried again next frame.
						if (contents.Count <= 0) {
							adequateLunas = false;
							break;
						}
						else if (contents[0].name.Contains("poro") && contents[0].GetComponent<RunAwayFromPlayerBehavior>().speedType != Enums.PoroSpeed.Fire && !contents[0].GetComponent<PoroCollisionBehavior>().hasStartedSqueeze) {
							validLanes.Add(i);
						}
					}

					if (adequateLunas) {
						if (validLanes.Count > 0) {
							// Shuffling and taking the first entry picks one eligible lane at
							// random.
							validLanes = validLanes.ShuffleIntList();
							lane = validLanes[0];
							// IncinerateLane removes the subscription on arrival.
							laneMovement.OnArrival += IncinerateLane;
							laneMovement.overrideJump = true;
							laneMovement.forceMovement = true;
							laneMovement.overrideAdjustZ = true;
							laneMovement.currentLane = lane;
						}
						else {
							// Every lane is occupied but none is eligible, so the boss moves
							// straight on to its next action.
							AnnieBossManager.instance.SetNewAction();
						}
						enabled = false;
					}
				}
			}
		}

	}

	private void IncinerateLane (GameObject e) {
		laneMovement.OnArrival -= IncinerateLane;
		// Skipped while the boss is being hit or another action is queued.
		if (!AnnieBossManager.instance.isBeingHit && AnnieBossManager.instance.nextAction == Enums.AnnieActions.None) {
			laneMovement.overrideJump = true;
			List<GameObject> contents = spawns [lane].laneContents;
			// Every object in the lane is converted, not only the front one that made the lane
			// eligible.
			for (int i = 0; i < contents.Count; i++) {
				contents [i].GetComponent<RunAwayFromPlayerBehavior> ().SetType (Enums.SpecialPoroType.Fire);
			}
			if (contents.Count > 0) {
				// Annie turns her head if the last object in the lane is to her left.
				if (contents[contents.Count - 1].transform.position.x < myTransform.position.x) {
					AnnieAnimationController.instance.PlayTurnHeadAnimation ();
				}
			}
			AnnieAnimationController.instance.PlayIncinerateAnimation ();
			AnnieBossManager.instance.SetNewAction ();
		}
	}
}
