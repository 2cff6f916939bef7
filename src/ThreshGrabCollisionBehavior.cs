/*
 * Collision for a grab hitbox that tracks, per grabbable object, how many grab steps have started
 * and how many have finished. Trigger enter and stay on the grabbable layer call CheckCollision,
 * which runs BaseCollisionLogic up to grabStrength times per object while the mesh shows and the
 * grab is unfinished. FinishCollisions later runs FinishSingleCollision once per recorded object
 * per strength step. Init clears both dictionaries and isFinished, so FinishCollisions acts once
 * per Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThreshGrabCollisionBehavior : GrabCollisionBehavior {

	/// <summary>
	/// Keyed by the grabbed GameObject; values are the counts returned by BaseCollisionLogic and
	/// FinishSingleCollision.
	/// </summary>
	private Dictionary<GameObject, int> numGrabsForObject;
	private Dictionary<GameObject, int> numGrabsFinishedForObject;

	// Use this for initialization
	private void Awake () {
		myTransform = transform;
		grab = GetComponent<GrabExpandBehavior>();
		retract = GetComponent<GrabRetractBehavior>();
		stunned = myTransform.parent.GetComponent<StunnedBehavior>();
		playerFire = myTransform.parent.GetComponent<FireBehavior>();
		Transform thresh = myTransform.FindChild("sprite");
		sprite = thresh.GetComponent<tk2dSprite>();
		// Under a parent named with "thresh", the renderer sits on the sprite's "front" child; its
		// enabled state gates CheckCollision.
		if (myTransform.parent.name.Contains("thresh")) {
			mesh = thresh.FindChild("front").GetComponent<MeshRenderer>();
		} else {
			mesh = thresh.GetComponent<MeshRenderer>();
		}
		hitFlashPool = PrefabManager.instance.ObjectPool("hitFlash");
		cameraTransform = Camera.main.transform;
		Init();
	}

	public override void Init() {
		numGrabsForObject = new Dictionary<GameObject, int>();
		numGrabsFinishedForObject = new Dictionary<GameObject, int>();
		isFinished = false;
	}

	private void OnTriggerEnter(Collider trig) {
		// Mask test: an object on layer 9 checks bit 1<<9 = 512 of GRABBABLE_LAYER.
		if ((Constants.instance.GRABBABLE_LAYER.value & (1 << trig.gameObject.layer)) != 0) {
			CheckCollision(trig.gameObject);
		}
	}

	private void OnTriggerStay(Collider trig) {
		if ((Constants.instance.GRABBABLE_LAYER.value & (1 << trig.gameObject.layer)) != 0) {
			CheckCollision(trig.gameObject);
		}
	}

	public override void CheckCollision (GameObject trig) {
		if (mesh.enabled && !grab.grabFinished) {
			if (!numGrabsForObject.ContainsKey(trig)) {
				numGrabsForObject.Add(trig, 0);
			}

			if (!numGrabsFinishedForObject.ContainsKey(trig)) {
				numGrabsFinishedForObject.Add(trig, 0);
			}

			// Once an object is below grabStrength, runs the base logic grabStrength times,
			// feeding each call the counts the previous one returned; with strength 2 that is two
			// calls.
			if (numGrabsForObject[trig] < UpgradeManager.instance.grabStrength) {
				for (int i = 0; i < UpgradeManager.instance.grabStrength; i ++) {
					int[] ret = BaseCollisionLogic(numGrabsForObject[trig], numGrabsFinishedForObject[trig], trig);
					numGrabsForObject[trig] = ret[0];
					numGrabsFinishedForObject[trig] = ret[1];
				}
			}

			// Queued on every CheckCollision call while two or more objects are recorded,
			// including each stay frame.
			if (numGrabsForObject.Keys.Count >= 2) {
				EventManager.instance.QueueEvent(new MultiplePorosCaughtEvent());
			}
		}
	}

	public override void FinishCollisions() {
		if (!isFinished) {
			foreach (KeyValuePair<GameObject, int> pair in numGrabsForObject) {
				for (int i = 0; i < UpgradeManager.instance.grabStrength; i ++) {
					GameObject trig = pair.Key;
					// Destroyed objects compare equal to null in Unity and are skipped.
					if (trig != null) {
						numGrabsFinishedForObject[trig] = FinishSingleCollision(numGrabsForObject[trig], numGrabsFinishedForObject[trig], trig);
						if (numGrabsFinishedForObject[trig] >= numGrabsForObject[trig]) {
							trig = null;
						}
					}
				}
			}
			// Later calls do nothing until Init resets this.
			isFinished = true;
		}
	}

	public override bool ShouldCheckForward(Transform t) {
		return false;
	}
}
