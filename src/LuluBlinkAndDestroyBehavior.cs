/*
 * Runs the boss's defeat sequence. On enable, Lulu blinks for timeToBlinkFor seconds with petal
 * emission off. When that time is up, it unspawns the pix object, hides Lulu, stops the punched
 * movement, defeats the boss and spawns coin plumes. After a further petal lifetime it disables
 * itself. OnDisable returns this object to its pool, clears the pools of the Lulu bundle, destroys
 * the coinTrail pool and turns off Lulu's animation controller.
 */
using UnityEngine;

public class LuluBlinkAndDestroyBehavior : MonoBehaviour {
	public float timeToBlinkFor;

	private float currentTime;
	private GameObject pix;
	private GameObjectPool pool;
	private GameObjectPool pixPool;
	private bool hasDisappeared;

	private ParticleSystem petals;
	private LuluPunchedBodyMovementBehavior punchedMovement;

	private void Awake() {
		// Instantiated copies carry a "(Clone)" suffix in their name, so the suffix is stripped to
		// find the pool this object came from.
		pool = PrefabManager.instance.ObjectPool(name.Replace("(Clone)", string.Empty));
		pixPool = PrefabManager.instance.ObjectPool("pix");
		petals = transform.FindChildRecursive("petals").GetComponent<ParticleSystem>();
		punchedMovement = GetComponent<LuluPunchedBodyMovementBehavior>();
	}

	private void OnEnable() {
		// The pix object is looked up by name on each enable, because it is spawned from a pool
		// and may be a different instance.
		pix = GameObject.Find("pix(Clone)");
		LuluAnimationController.instance.SetBlinkEnabled(true, timeToBlinkFor);
		petals.enableEmission = false;
		currentTime = 0f;
		hasDisappeared = false;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

		if (LuluBossManager.instance != null) {
			LuluBossManager.instance.isBeingHit = false;
		}

		if (LuluAnimationController.instance != null) {
			LuluAnimationController.instance.enabled = false;
		}

	    if (pool != null) {
	        pool.Unspawn(gameObject);
	    }

		PrefabManager.instance.ClearPoolsForBundle("Lulu");
        PrefabManager.instance.ObjectPool("coinTrail").DestroyPool();
	}

	private void SoftUpdate(GameObject dispatcher) {
		currentTime += Time.deltaTime;

		// Stop moving, blink, then destroy
		if (!hasDisappeared) {
			if (currentTime >= timeToBlinkFor) {
				pixPool.Unspawn(pix);
				LuluAnimationController.instance.SetVisible(false);
				punchedMovement.enabled = false;
				petals.enableEmission = false;
				BossManager.instance.DefeatBoss();
				hasDisappeared = true;

				BossDefeatEffectManager.instance.MakeCoinPlumes(transform.position);
			}
		} else {
			// Waiting one petal start lifetime after hiding lets the particles already emitted
			// fade out before the behavior shuts everything down.
			if (currentTime >= timeToBlinkFor + petals.startLifetime) {
				enabled = false;
			}
		}
	}
}
