/*
 * Throws the poro that Singed is holding. It detaches the poro, offsets it, starts its flung
 * movement, and steadies the reticle. Either event, the poro being caught or the poro being
 * removed past the boundary, starts the next fling sequence. The fling is skipped while the charge
 * behavior is still enabled or the boss is being hit. The behavior disables itself in every case,
 * so each enable is one attempt.
 */
using UnityEngine;

public class SingedFireFlingBehavior : MonoBehaviour
{
	private Transform myTransform;
	private SingedFlingBehavior fling;
	private SingedChargeFlingBehavior charge;

	private void Awake() {
		myTransform = transform;
		fling = GetComponent<SingedFlingBehavior>();
		charge = GetComponent<SingedChargeFlingBehavior>();
	}

	void OnEnable () {
        if(!charge.enabled && !SingedBossManager.instance.isBeingHit) {
    		// This requires a descendant named poro(Clone). The poro is unparented before the
    		// offset, so it no longer moves with Singed.
    		Transform poroToFling = myTransform.FindChildRecursive("poro(Clone)");
    		poroToFling.parent = null;
    		poroToFling.Translate(-0.16146f, 0.4103177f, 0f);
    		PoroFlungMovementBehavior movement = poroToFling.GetComponent<PoroFlungMovementBehavior>();
    		movement.enabled = true;
            poroToFling.GetComponent<PoroCollisionBehavior>().OnPoroCaught += OnPoroDisappear;
            poroToFling.GetComponent<RemovePastBoundaryBehavior>().OnRemoval += OnPoroDisappear;
            ShadowBehavior shadow = poroToFling.GetComponent<ShadowBehavior>();
            shadow.followParent = false;
            // With followParent off, the shadow stays at the height of Singed's own shadow while
            // the poro flies.
            shadow.baseY = (myTransform.Find("sprites/shadow").position.y);

            fling.reticle.GetComponent<tk2dSpriteAnimator>().Play("reticle_steady");
            BPRSoundManager.instance.PlaySound(Constants.instance.SINGED_FLING_FLIP_PORO_SOUND);
            SingedAnimationController.instance.PlayFlingAnimation();
        }
        enabled = false;
	}

    private void OnPoroDisappear() {
        fling.StartNewSequence();
    }
}
