/*
 * Drives the grab head back toward the player after GrabExpandBehavior finishes. On enable it sets
 * the closed-hand sprite for blitz players, resets speed and pull flags, subscribes to
 * EarlySoftUpdate, plays a retract sound chosen by the current champion's name, and starts the
 * pull animation. Each update moves the head back and briefly holds a carried powerup at a point
 * relative to the camera. It then calls CheckPull on whatever is parented to the head or its hit
 * boxes and runs the poro door and text effects. When nothing is attached, it queues one
 * GrabMissedEvent. The head stops once it passes the arm's grab position; OnDisable then resets
 * the head, hides it, disables the chain and runs a last CheckPull.
 */
using UnityEngine;

public class GrabRetractBehavior : MonoBehaviour {
    /// <summary>
    /// When set, pulling a powerup pauses the editor through Debug.Break.
    /// </summary>
    public bool pauseOnPull;
	/// <summary>
	/// Distance left of the camera's x at which the retracting head lands exactly, letting
	/// CheckPull pull a carried powerup.
	/// </summary>
	public float powerupSlowPoint;

    private Transform myTransform;
    private Transform playerTransform;
    private Transform topTransform;
    private Transform bottomTransform;
    private MeshRenderer mesh;
    private MeshRenderer backMesh;
    private float speed;
    private float initialSpeed;
    private float finalSpeed;
    private float acceleration;
    private tk2dSprite grab;
    public tk2dSprite backGrab;
    private Transform grabLocation;
    private GrabChainScaleBehavior chain;
    private GrabCollisionBehavior collision;
    private bool hasPulledSomething;
    private bool hasPulledSomethingOnTop;
    private bool hasPulledSomethingOnBottom;
    private bool hasMadeText;
    private bool hasSentMissedEvent;

    void Awake() {
        myTransform = transform;
        playerTransform = transform.parent;
        if (playerTransform.name.Contains("thresh") || playerTransform.name.Contains("arcade")) {
            Transform front = myTransform.Find("sprite/front");
            Transform back = myTransform.Find("sprite/back");
            mesh = front.GetComponent<MeshRenderer>();
            backMesh = back.GetComponent<MeshRenderer>();
            grab = front.GetComponent<tk2dSprite>();
            backGrab = back.GetComponent<tk2dSprite>();
        } else {
            Transform t = myTransform.Find("sprite");
            mesh = t.GetComponent<MeshRenderer>();
            backMesh = null;
            grab = t.GetComponent<tk2dSprite>();
            backGrab = null;
        }
        // The negative distance makes speed point backward before facing is applied. With
        // TIME_TO_RETRACT_GRAB at 0.5, speed starts at -0.375, aims at -1.5, and acceleration is
        // -2.25 per second.
        float totalDistance = -1.5f / Constants.instance.TIME_TO_RETRACT_GRAB;
        initialSpeed = totalDistance / 8;
        finalSpeed = totalDistance / 2;
        acceleration = (finalSpeed - initialSpeed) / Constants.instance.TIME_TO_RETRACT_GRAB;
        // Retract ends once the head's local x reaches this point's local x.
        grabLocation = myTransform.parent.Find("sprites/right arm/grab position");
        chain = myTransform.parent.FindChild("sprites").FindChild("chain").GetComponent<GrabChainScaleBehavior>();
        // A null `collision` marks the nautilus two-hit-box path throughout this class.
        if (!playerTransform.name.Contains("nautilus")) {
            collision = GetComponent<GrabCollisionBehavior>();
        } else {
            collision = null;
            topTransform = myTransform.Find("upper hit box");
            bottomTransform = myTransform.Find("lower hit box");
        }
    }

    void OnEnable() {
        if (playerTransform.name.Contains("blitz")) {
            string side = "blitz";
            if (playerTransform.name.Contains("piltover")) {
                side = "PB";
            } else if (playerTransform.name.Contains("definitelynot")) {
                side = "definitelynotblitz";
            } else if (playerTransform.name.Contains("goalkeeper")) {
                side = "goalkeeperblitz";
            } else if (playerTransform.name.Contains("rusty")) {
                side = "rustyblitz";
            } else if (playerTransform.name.Contains("arcade")) {
                side = "blitz";
            }
            grab.SetSprite(string.Format("{0}-grab-hand-closed{1}", side, backGrab != null ? "-front" : string.Empty));
            if (backGrab != null) {
                backGrab.SetSprite(string.Format("{0}-grab-hand-closed-back", side));
            }
        }
        speed = initialSpeed;
        hasPulledSomething = false;
		hasPulledSomethingOnTop = false;
		hasPulledSomethingOnBottom = false;
		hasMadeText = false;
        hasSentMissedEvent = false;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
        // Chooses the sound from the current champion's name, not this grab's parent; champions
        // matching neither substring get no sound.
        if (ChampionManager.instance.player.name.Contains("litz")) {
            BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_RETRACT_SOUND, 0.375f);
        } else if (ChampionManager.instance.player.name.Contains("hresh")) {
            BPRSoundManager.instance.PlaySound(Constants.instance.THRESH_RETRACT_SOUND, 0.25f);
        }
        PlayerAnimationController.instance.PlayPullAnimation();
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
        // Returns the head to the slot that GrabExpandBehavior starts from.
        if (myTransform != null) {
            myTransform.localPosition = ControlsManager.originalGrabPosition;
        }
        if (mesh != null) {
            mesh.enabled = false;
        }
        if (backMesh != null) {
            backMesh.enabled = false;
        }
        if (chain != null) {
            chain.enabled = false;
        }
        // The head alone always has its "sprite" child, so anything beyond one child counts as
        // attached; the hit boxes start empty, so their threshold is zero.
        if (collision != null) {
            CheckPull(myTransform, 1);
        } else {
            CheckPull(topTransform, 0);
            CheckPull(bottomTransform, 0);
        }
    }

    void SoftUpdate(GameObject dispatcher) {
        // Uses the frame delta here, while the outward phase uses fixed steps.
        float xDist = speed * Time.deltaTime * playerTransform.localScale.x * UpgradeManager.instance.grabSpeedFactor;

		if (!hasPulledSomething || !hasPulledSomethingOnTop || !hasPulledSomethingOnBottom) {
	        Transform powerup = myTransform.FindChild("powerup(Clone)");
			if (powerup != null) {
                float currentX = myTransform.position.x;
                float finalX = currentX + xDist;
				float xToStopPowerup = CameraManager.instance.main.transform.position.x - powerupSlowPoint;
				// A step that would cross camera x minus `powerupSlowPoint` moving left is
				// shortened to land exactly on it. With the camera at 0, a slow point of 1, the
				// head at -0.9 and a step of -0.2, the step becomes -0.1 and the head lands at
				// -1.0.
				if (currentX > xToStopPowerup && finalX <= xToStopPowerup) {
					xDist = CameraManager.instance.main.transform.position.x - powerupSlowPoint - myTransform.position.x;
				}
	        }
		}

        myTransform.Translate(xDist, 0, 0);
        speed += acceleration * Time.deltaTime;

		// `&&` binds before `||`: the head path checks for extra children on the head, and the
		// nautilus path checks for any child on either hit box.
		if (collision != null && myTransform.childCount > 1 || collision == null && (topTransform.childCount > 0 || bottomTransform.childCount > 0)) {
            if (collision != null) {
                CheckPull(myTransform, 1);
            } else {
                CheckPull(topTransform, 0);
                CheckPull(bottomTransform, 0);
            }
			Transform poro = myTransform.FindChildRecursive("poro(Clone)");
			// Compares the head's local x with the camera's world x; doorState is set on every
			// update while a poro is attached past this point.
			if (poro != null && myTransform.localPosition.x <= CameraManager.instance.main.transform.position.x - 0.75f) {
				PlayerAnimationController.instance.doorState = 1;
			}
			// `hasMadeText` lets the poro text effects fire only once per retract.
			if (myTransform.localPosition.x <= CameraManager.instance.main.transform.position.x - 1 && poro != null && !hasMadeText) {
				poro.GetComponent<PoroRunFramerateBehavior>().CreateTextEffects(false);
				hasMadeText = true;
			}
		} else {
            bool hasSomethingPulled = hasPulledSomething;
            if (collision == null) {
                hasSomethingPulled = hasPulledSomethingOnTop || hasPulledSomethingOnBottom;
            }
            // Sent at most once per retract, and only when nothing has been pulled yet; the flag
            // resets on enable.
            if (!hasSentMissedEvent && !hasSomethingPulled) {
                hasSentMissedEvent = true;
                EventManager.instance.QueueEvent(new GrabMissedEvent());
            }
        }

        // Disabling here runs OnDisable, which returns the head and does a final pull check.
        if (myTransform.localPosition.x <= grabLocation.localPosition.x) {
            PlayerAnimationController.instance.PlayEndGrabAnimation();
            enabled = false;
        }
	}

	/// <summary>
	/// Walks the children of `t` when it holds more than `count` and its area has not pulled yet.
	/// Each child recognized by its clone name or the current boss name gets PullSelf, and the
	/// area's flag is set. The flag is read only before the loop, so several recognized children in
	/// one call are all pulled. A powerup is pulled only once the head is within 0.005 of the slow
	/// point or past it.
	/// </summary>
	private void CheckPull(Transform t, int count) {
        if (t != null && CameraManager.instance != null && CameraManager.instance.main != null) {
            bool hasSomethingPulled = hasPulledSomething;
            // Picks the pull flag matching the area being checked; the head itself uses the
            // general flag.
            if (t == topTransform) {
                hasSomethingPulled = hasPulledSomethingOnTop;
            } else if (t == bottomTransform) {
                hasSomethingPulled = hasPulledSomethingOnBottom;
            }
            if (t.childCount > count && !hasSomethingPulled) {
                for (int i = 0; i < t.childCount; i++) {
                    Transform child = t.GetChild(i);
                    if (child.name == "poro(Clone)") {
                        PoroCollisionBehavior poro = child.GetComponent<PoroCollisionBehavior>();
                        if (poro != null) {
                            poro.PullSelf();
                            SetHasPulled(true, t);
                        }
                    } else if (BossManager.instance.currentBossObject != null && child.name == BossManager.instance.currentBossObject.name) {
                        BossCollisionBehavior boss = child.GetComponent<BossCollisionBehavior>();
                        if (boss != null) {
                            boss.PullSelf();
                            SetHasPulled(true, t);
                        }
                    } else if (child.name == "tibbers(Clone)") {
                        TibbersCollisionBehavior tibbers = child.GetComponent<TibbersCollisionBehavior>();
                        if (tibbers != null) {
                            tibbers.PullSelf();
                            SetHasPulled(true, t);
                        }
                    } else if (child.name == "pix(Clone)") {
                        PixCollisionBehavior pix = child.GetComponent<PixCollisionBehavior>();
                        if (pix != null) {
                            pix.PullSelf();
                            SetHasPulled(true, t);
                        }
                    } else if (child.name == "extraLifePickup(Clone)") {
                        ExtraLifePickupCollisionBehavior extraLife = child.GetComponent<ExtraLifePickupCollisionBehavior>();
                        if (extraLife != null) {
                            extraLife.PullSelf();
                            SetHasPulled(true, t);
                        }
                    } else if (child.name == "standBehindBraumPickup(Clone)") {
                        StandBehindBraumPickupCollisionBehavior standBehindBraum = child.GetComponent<StandBehindBraumPickupCollisionBehavior>();
                        if (standBehindBraum != null) {
                            standBehindBraum.PullSelf();
                            SetHasPulled(true, t);
                        }
                    } else if (child.name == "poroSnaxPickup(Clone)") {
                        PoroSnaxPickupCollisionBehavior poroSnax = child.GetComponent<PoroSnaxPickupCollisionBehavior>();
                        if (poroSnax != null) {
                            poroSnax.PullSelf();
                            SetHasPulled(true, t);
                        }
                    } else if (myTransform.position.x <= CameraManager.instance.main.transform.position.x - powerupSlowPoint + 0.005f && child.name == "powerup(Clone)") {
                        PowerupCollisionBehavior powerup = child.GetComponent<PowerupCollisionBehavior>();
                        if (powerup != null) {
                            if (pauseOnPull) {
                                Debug.Break();
                            }
                            powerup.PullSelf();
                            SetHasPulled(true, t);
                        }
                    }
                }
            }
        }
	}

	/// <summary>
	/// Matches the area by identity; any transform other than the two hit boxes sets the general
	/// flag.
	/// </summary>
	private void SetHasPulled(bool p, Transform t) {
        if (t == topTransform) {
            hasPulledSomethingOnTop = p;
        } else if (t == bottomTransform) {
            hasPulledSomethingOnBottom = p;
        } else {
            hasPulledSomething = p;
        }
    }
}
