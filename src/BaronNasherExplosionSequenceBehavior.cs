using UnityEngine;

/// <summary>
/// The end of Baron Nashor once the player has punched out of his belly: he bursts, his bits fly
/// apart, the gold is paid and the player runs off to the victory sequence.
/// </summary>
public class BaronNasherExplosionSequenceBehavior : MonoBehaviour {
	public int numExplosionBits;

	// Set by BaronNasherAnimationController when the body explosion clip ends.
	[HideInInspector]
	public bool canMakeExplosionBits;

	void OnEnable () {
		canMakeExplosionBits = false;

		// The fight is won here: the kill is counted before the defeat effect reads the streak.
		BossManager.instance.CheckForConsecutiveKills ();
		BossDefeatEffectManager.instance.enabled = true;
		EventManager.instance.QueueEvent (new BossFightEndedEvent (BossManager.instance.currentBoss));

		BaronNasherAnimationController.instance.PlayExplosionAnimation ();
		BPRSoundManager.instance.PlaySound (Constants.instance.BARON_DYING_SOUND);

		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate (GameObject dispatcher) {
		if (canMakeExplosionBits) {
			GameObjectPool bitPool = PrefabManager.instance.ObjectPool ("baronNasherExplosionBit");
			for (int i = 0; i < numExplosionBits; i++) {
				bitPool.Spawn (transform.position);
			}

			BossDefeatEffectManager.instance.AssignGold ();
			BossDefeatEffectManager.instance.StartVictoryMusicSequence ();
			BossManager.instance.DefeatBoss ();
			// The victory run shows the gold and leads on to the victory sequence.
			ChampionManager.instance.player.GetComponent<PlayerVictoryMovementBehavior> ().enabled = true;

			enabled = false;
		}
	}
}
