/*
 * Applies a timed stun to the player when enabled, unless the player is punching, frozen or
 * burning. It plays the stun animation, queues a stunned event, plays a stun sound and can make
 * Baron Nashor react. It then counts down the upgrade-defined stun time on soft update before
 * returning to the running animation and disabling itself.
 */
using Enums;
using UnityEngine;

public class StunnedBehavior : MonoBehaviour {
	private float timeLeftToStun = 0.0f;
	private BaronNashorStunnedBehavior nashorStun;
	private bool didNashorStun = false;

	void OnEnable () {
		if (!PlayerAnimationController.instance.isPunching && !GetComponent<FrozenBehavior>().enabled && !GetComponent<FireBehavior>().enabled) {
			timeLeftToStun = UpgradeManager.instance.stunTime;

			PlayerAnimationController.instance.PlayStunnedAnimation(false);

			EventManager.instance.QueueEvent(new PlayerStunnedEvent());
			string soundToPlay = Constants.instance.BLITZ_STUN_SOUND;
			if (ChampionManager.instance.currentBaseChampion != Enums.BasePlayableChampions.Blitz) {
				// Any champion other than Blitz uses the Nautilus stun sound.
				soundToPlay = Constants.instance.NAUTILUS_STUN_SOUND;
			}
			bool soundToPlayBool = true;
			if (BossManager.instance.currentBoss == BossType.VelKoz) {
				VelKozLifeformDisintegrationRayBehavior velKozRayBehavior = BossManager.instance.currentBossObject.GetComponent<VelKozLifeformDisintegrationRayBehavior>();
				// The sound plays only while the ray component's flag is still false, and the
				// first stun sets that flag.
				soundToPlayBool = !velKozRayBehavior.hasPlayedStunSound;
				velKozRayBehavior.hasPlayedStunSound = true;
			}
			if (soundToPlayBool) {
				BPRSoundManager.instance.PlaySound(soundToPlay, 0.5f);
			}

			if (nashorStun == null && GameManager.instance.baronNashor != null) {
				nashorStun = GameManager.instance.baronNashor.GetComponent<BaronNashorStunnedBehavior>();
			}
			// didNashorStun records whether this stun started Nashor's reaction, so OnDisable
			// sends him back out only in that case.
			if (nashorStun != null && BossManager.instance.currentBoss == Enums.BossType.BaronNashor && EndGameBehavior.instance.gameIsOver == false) {
				nashorStun.movingOut = false;
				nashorStun.enabled = true;
				didNashorStun = true;
			} else {
				didNashorStun = false;
			}

			SoftPauseScript.instance.AddToHandler(UpdateType.SoftUpdate, SoftUpdate);
		} else {
			// Disabling here runs OnDisable, so a blocked stun ends at once.
			this.enabled = false;
		}
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(UpdateType.SoftUpdate, SoftUpdate);

		if (nashorStun != null && didNashorStun) {
			nashorStun.movingOut = true;
			nashorStun.enabled = true;
			didNashorStun = false;
		}
	}

	void SoftUpdate(GameObject dispatcher) {
		timeLeftToStun -= Time.deltaTime;
		if (timeLeftToStun <= 0.0f) {
			PlayerAnimationController.instance.PlayRunningAnimation(false);

			this.enabled = false;
		}
	}
}
