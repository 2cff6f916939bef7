/*
 * Counts down a charge time before the plasma fission shot. On enable it spawns a reticle near the
 * player and hooks SoftUpdate. When the countdown reaches zero it disables itself, enables the
 * fire component and releases the reticle to unspawn.
 */
using UnityEngine;

public class VelKozChargePlasmaFissionBehavior : MonoBehaviour
{
	public float timeToCharge;

	private Transform myTransform;

	private Transform playerTransform;

	private VelKozFirePlasmaFissionBehavior shot;

	private GameObject reticle;

	private GameObjectPool reticlePool;

	private float timeSpentCharging;

	private void Awake()
	{
		myTransform = transform;

		playerTransform = ChampionManager.instance.playerTransform;

		shot = GetComponent<VelKozFirePlasmaFissionBehavior>();

		reticlePool = PrefabManager.instance.ObjectPool("plasmaFissionReticle");
	}

	private void OnEnable()
	{
		// The countdown starts at timeToCharge. A zero or negative value ends the charge on the
		// first tick.
		timeSpentCharging = timeToCharge;

		// The reticle uses the player's x plus 0.25, the boss's y plus 0.13, and a fixed z of
		// -0.9.
		reticle = reticlePool.Spawn(new Vector3(playerTransform.position.x + 0.25f, myTransform.position.y + 0.13f, -0.9f));
		
		// Auto-unspawn is held off so the reticle stays for the whole charge. SoftUpdate turns it
		// back on when the countdown ends.
		reticle.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
		reticle.GetComponent<tk2dSpriteAnimator>().PlayFrom("plasma_fission_reticle", 0);
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		timeSpentCharging -= Time.deltaTime;

		if (timeSpentCharging <= 0)
		{
			this.enabled = false;

			shot.enabled = true;

			reticle.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
		}		
	}
}
