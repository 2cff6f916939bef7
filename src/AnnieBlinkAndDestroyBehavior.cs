/*
 * Ends the Annie fight when the component is enabled. OnEnable hides Annie, turns power-ups back
 * on, restores the game time scale, sends the camera to a new offset and spawns coin plumes. It
 * then disables itself at once, so OnDisable does the teardown: it defeats the boss, returns this
 * object and the tibbers clone to their pools, and clears the Annie bundle pools and the coin
 * trail pool.
 */
using UnityEngine;

public class AnnieBlinkAndDestroyBehavior : MonoBehaviour {

	public float timeToBlinkFor;

	private GameObject tibbers;
	private GameObjectPool pool;
	private GameObjectPool tibbersPool;
	private MoveToPositionRelativeToTargetBehavior relativeMovement;


	void Awake () {
		// Unity adds "(Clone)" to the names of instantiated objects, so removing it gives the name
		// this object's pool is looked up by.
		pool = PrefabManager.instance.ObjectPool (gameObject.name.Replace("(Clone)", string.Empty));
		tibbersPool = PrefabManager.instance.ObjectPool ("tibbers");
		relativeMovement = Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
	}

	void OnEnable () {
		// Found by its clone name so that OnDisable can return it to the tibbers pool; if nothing
		// is found, that step is skipped.
		tibbers = GameObject.Find("tibbers(Clone)");
		AnnieAnimationController.instance.SetVisible (false);
		//Special case, since PowerupManager only gets disabled when ChampionManager gets destroyed, and Annie does not do that.
		PowerupManager.instance.enabled = true;
		Time.timeScale = GameManager.instance.gameTimeScale;
		relativeMovement.relativeDestination = new Vector3 (0.9f, 0, 0);
		relativeMovement.timeToArriveAtDestination = 1.5f;
		relativeMovement.enabled = true;
		BossDefeatEffectManager.instance.MakeCoinPlumes (transform.position);
		// Disabling inside OnEnable makes OnDisable run right away, so all the teardown happens in
		// the same frame.
		enabled = false;
	}

	void OnDisable () {
		if (AnnieBossManager.instance != null) {
			AnnieBossManager.instance.isBeingHit = false;
		}
		if (BossManager.instance != null) {
			BossManager.instance.DefeatBoss ();
		}
		if (AnnieAnimationController.instance != null) {
			AnnieAnimationController.instance.enabled = false;
		}
		if (pool != null) {
			pool.Unspawn (gameObject);
		}
		if (tibbers != null && tibbersPool != null) {
			tibbersPool.Unspawn (tibbers);
		}
		PrefabManager.instance.ClearPoolsForBundle ("Annie");
		PrefabManager.instance.ObjectPool("coinTrail").DestroyPool();
	}
}
