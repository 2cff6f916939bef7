/*
 * Moves a flung poro along an arc toward a landing point tied to the camera. It counts bounces for
 * sounds and then plays a landing clip. OnEnable picks the source (the player if its name contains
 * "urf", else the current boss), works out the horizontal speed, and starts the flight. SoftUpdate
 * moves the poro while airborne, then waits staticTime after landing before playing the land clip
 * and disabling itself. Disabling turns track running off and the z adjuster and collider back on.
 */
using UnityEngine;

public class PoroFlungMovementBehavior : MonoBehaviour {
    public float airTime;
    public float staticTime;
    public float relativeLandXPos;
    public AnimationCurve airCurve;

    private Transform myTransform;
    private RunAlongTrackBehavior run;
    private AdjustZPositionBasedOnYPosition adjustZ;
    private BoxCollider box;
    private tk2dSpriteAnimator animator;
    private PoroRunFramerateBehavior poroAnimation;
    private Transform cameraTransform;

    private Transform sourceTransform;
    private float currentTime;
    private float airSpeed;

    private float desiredZ;
    private float originalY;
    private float destinationY;

    private bool _hasLanded;
    private float lastY;
    private int numBounces;
    bool canBounce;

    /// <summary>
    /// Clearing the flag sets the flight: from the current y to the source's y minus 0.01, with z
    /// taken for that target. Setting it holds the current y. Both reset currentTime, so staticTime
    /// counts from landing.
    /// </summary>
    private bool hasLanded {
        get {
            return _hasLanded;
        }
        set {
            _hasLanded = value;
            if (!_hasLanded) {
                originalY = (myTransform == null) ? 0 : myTransform.position.y;
                destinationY = (sourceTransform == null) ? 0 : sourceTransform.position.y - 0.01f;
                desiredZ = adjustZ.CalculateZForPoint(destinationY);
            } else {
                originalY = (myTransform == null) ? 0 : myTransform.position.y;
                destinationY = originalY;
            }
            currentTime = 0;
        }
    }

	/// <summary>
	/// True once the first bounce has been counted.
	/// </summary>
	public bool hasHitGround {
		get {
			return numBounces >= 1;
		}
	}

    void Awake() {
        myTransform = transform;
        run = GetComponent<RunAlongTrackBehavior>();
        adjustZ = GetComponent<AdjustZPositionBasedOnYPosition>();
        box = GetComponent<BoxCollider>();
        animator = GetComponent<tk2dSpriteAnimator>();
        poroAnimation = GetComponent<PoroRunFramerateBehavior>();
        cameraTransform = Camera.main.transform;
    }

    void OnEnable() {
        if (ChampionManager.instance.player.name.Contains("urf")) {
            sourceTransform = ChampionManager.instance.playerTransform;
        } else {
            sourceTransform = BossManager.instance.currentBossObject.transform;
        }

        currentTime = 0;
		// Speed covers the gap to relativeLandXPos in airTime. For example, a target of 3, a poro
		// at camera + 1 and an airTime of 0.5 give 4 units per second.
		airSpeed = (relativeLandXPos - (myTransform.position.x - cameraTransform.position.x)) / airTime; 
        hasLanded = true;
        // This final false assignment computes the flight targets now that sourceTransform is set.
        hasLanded = false;

        run.enabled = true;
        adjustZ.enabled = false;

        animator.Play(string.Format("{0}_fling_toss", poroAnimation.color));
        lastY = myTransform.position.y;

        numBounces = 0;
        canBounce = false;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

        if (run != null) {
            run.enabled = false;
        }

        if (adjustZ != null) {
            adjustZ.enabled = true;
        }

        if (box != null) {
            box.enabled = true;
        }
    }


    void SoftUpdate(GameObject e) {
        currentTime += Time.deltaTime;

        // While airborne, the height test below overrides this assignment.
        box.enabled = hasLanded;

        if (!hasLanded) {
            float newX = myTransform.position.x + (airSpeed * Time.deltaTime);
            // The curve is sampled over 0–1 of the flight and added to the ground y, so a curve
            // value of 0 means ground level.
            float newY = destinationY + airCurve.Evaluate(currentTime / airTime);

            myTransform.position = new Vector3(newX, newY, desiredZ);
            // The collider is active only within 0.1 of ground height.
            box.enabled = (newY <= destinationY + 0.1f);

            // After 0.2 s, y rising after a fall counts one bounce. canBounce is set again only on
            // a non-rise, so each rise counts once. Bounce 2 plays the second sound, and other
            // bounces play the first.
            if (currentTime >= 0.2f) {
                if (newY > lastY) {
                    if (canBounce) {
                        numBounces++;
						canBounce = false;

						string sound = Constants.instance.SINGED_FLING_FIRST_BOUNCE_SOUND;
						if (numBounces == 2) {
							sound = Constants.instance.SINGED_FLING_SECOND_BOUNCE_SOUND;
						}
						BPRSoundManager.instance.PlaySound(sound);
                    }
                } else {
                    canBounce = true;
                }
            }

            if (currentTime >= airTime) {
                hasLanded = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.SINGED_FLING_THIRD_BOUNCE_SOUND);
            }

            lastY = newY;
        } else if (currentTime >= staticTime) {
            animator.Play(string.Format("{0}_fling_land", poroAnimation.color));
            enabled = false;
        }
    }
}
