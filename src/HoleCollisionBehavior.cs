/*
 * Acts as a hole trigger. A "hole hit box" entering it stuns the player, plays the cannon-hit
 * sound and queues a boss-attack hit event. Outside Shurima, unparented poros, coins and pickups
 * that enter are shown splashing in and then removed.
 */
using UnityEngine;

public class HoleCollisionBehavior : MonoBehaviour 
{
	void OnTriggerEnter(Collider trig)
	{
		if (trig.name == "hole hit box")
		{
			ChampionManager.instance.player.GetComponent<StunnedBehavior>().enabled = true;
			BPRSoundManager.instance.PlaySound(Constants.instance.GANGPLANK_CANNON_BARRAGE_HIT_PLAYER_SOUND);

			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
		else if (BackgroundManager.instance.currentBackground != Enums.BackgroundAreas.Shurima && 
				 (trig.name == "poro(Clone)" || trig.name == "pirateCoin(Clone)" || 
				  trig.name == "extraLifePickup(Clone)" || trig.name == "standBehindBraumPickup(Clone)"))
		{
			// Objects that have a parent are skipped, and so are poros that have already been
			// pulled.
			if (trig.transform.parent == null)
			{
				if (trig.GetComponent<PoroCollisionBehavior>() == null || !trig.GetComponent<PoroCollisionBehavior>().hasBeenPulled)
				{
					GameObject splash = PrefabManager.instance.ObjectPool("poroGrabPoof").Spawn(trig.transform.position);
					UnspawnAfterAnimationCompleteBehavior un = splash.GetComponent<UnspawnAfterAnimationCompleteBehavior>();
					un.enabled = true;
					FollowTargetScript fol = splash.GetComponent<FollowTargetScript>();
					fol.enabled = false;
					// The poof gets a fixed offset and rotation, and its follow script is turned
					// off so it stays where it spawned.
					splash.transform.Translate(0.045f, 0.025f, 0f);
					splash.transform.Rotate(0f, 0f, 90f);

					GameObject cannonSplash = PrefabManager.instance.ObjectPool("cannonballSplash").Spawn(trig.transform.position);
					cannonSplash.transform.Translate(0f, 0f, -0.0001f);
					UnspawnAfterAnimationCompleteBehavior unCS = cannonSplash.GetComponent<UnspawnAfterAnimationCompleteBehavior>();
					// Disabling first makes the enable trigger OnEnable again on a reused pooled
					// splash.
					unCS.enabled = false;
					unCS.enabled = true;

					trig.GetComponent<RemovePastBoundaryBehavior>().RemoveObject(false, false, true);
				}
			}
		}
	}
}
