/*
 * Sends Pix to the player when enabled. When Pix arrives, the player's speed factor drops and the
 * slow-down sequence plays. The behavior disables itself after timeToWaitAfterSending seconds. If
 * Pix is still moving at that point, OnDisable sends Pix back to Lulu. Nothing is sent while the
 * player's whimsy transform is active, Pix has already been punched this phase, or the player has
 * no lives left.
 */
using UnityEngine;

public class LuluSlowBlitzBehavior : MonoBehaviour
{
	public float timeToArrive;
	public Vector3 pixPositionOnArrival;
	public float timeToWaitAfterSending;



	private Transform player;
	private PlayerMovementBehavior playerMovement;
    private WhimsyTransformBehavior playerWhimsy;
	private MoveToObjectAndAttachAsChildBehavior pixMovement;
	private RunAlongTrackBehavior pixFollow;
	private float currentTime;

	private void Awake() {
		player = ChampionManager.instance.playerTransform;
		playerMovement = player.GetComponent<PlayerMovementBehavior>();
        playerWhimsy = player.GetComponent<WhimsyTransformBehavior>();
	}

    void OnEnable() {
        if(!playerWhimsy.enabled && !PixAnimationController.instance.hasBeenPunchedThisPhase && HealthManager.instance.lives > 0) {
            // Pix is found by name only once and then cached, so a pix(Clone) object must exist
            // the first time this branch runs.
            if(pixMovement == null) {
                Transform pix = GameObject.Find("pix(Clone)").transform;
                pixMovement = pix.GetComponent<MoveToObjectAndAttachAsChildBehavior>();
                pixFollow = pix.GetComponent<RunAlongTrackBehavior>();
            }
            pixFollow.enabled = true;
            pixMovement.target = player;
            pixMovement.timeToArrive = timeToArrive;
            pixMovement.localPositionOnArrival = pixPositionOnArrival;
            // OnPixArrival unsubscribes itself when it is called.
            pixMovement.OnArrival += OnPixArrival;
            pixMovement.enabled = true;
            currentTime = 0f;
            BPRSoundManager.instance.PlaySound(Constants.instance.PIX_SLOWING_SOUND);
        } else {
            // OnDisable already ran, so the handler below is not registered.
            enabled = false;
            return;
        }
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
        // Pix is sent back to Lulu only while its move-to-player behavior is still enabled, Pix
        // has not been punched this phase, and a Lulu animation controller exists.
        if(pixMovement != null && pixMovement.enabled && ! PixAnimationController.instance.hasBeenPunchedThisPhase && LuluAnimationController.instance != null) {
            LuluAnimationController.instance.MovePixToLulu();
        }
    }

    void SoftUpdate(GameObject dispatcher) {
        currentTime += Time.deltaTime;
        if(currentTime >= timeToWaitAfterSending && this != null) {
            enabled = false;
        }
    }

    private void OnPixArrival() {
        pixMovement.OnArrival -= OnPixArrival;
        pixFollow.enabled = false;
        // Phases up to 2 slow the player to 0.8 of normal speed. Phase 3 and later slow the player
        // to 0.75.
        playerMovement.speedFactor = LuluBossManager.instance.currentPhase <= 2 ? 0.8f : (0.75f);
        PlayerAnimationController.instance.PlayPixSlowDownSequence(true);
    }
}
