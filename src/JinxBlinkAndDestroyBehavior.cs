/*
 * Finishes the Jinx fight: enabling marks the boss defeated, then the body mesh toggles every
 * timeBetweenStates seconds for timeToBlinkFor seconds, coin plumes spawn and the component
 * disables itself. Disabling returns the object to its pool, clears the Jinx manager instance and
 * the Jinx bundle pools, and destroys the coin trail pool.
 */
using UnityEngine;

public class JinxBlinkAndDestroyBehavior : MonoBehaviour {
	public float timeToBlinkFor;
	public float timeBetweenStates;

	private MeshRenderer mesh;

	private float currentTotalTime;
	private float currentBlinkTime;

	private GameObjectPool pool;
	
	void Awake () {
		mesh = transform.FindChild("sprites").FindChild("body").GetComponent<MeshRenderer>();
		// Strips Unity's "(Clone)" suffix so an instantiated copy finds its prefab's pool.
		pool = PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty));
	}

	void OnEnable () {
		JinxBossManager.instance.isBeingHit = false;
		BossManager.instance.DefeatBoss();

		currentTotalTime = 0;
		currentBlinkTime = 0;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (pool != null) {
			pool.Unspawn(gameObject);
		}
		JinxBossManager.ClearInstance();
		PrefabManager.instance.ClearPoolsForBundle("Jinx");
		PrefabManager.instance.ObjectPool("coinTrail").DestroyPool();
	}

	private void SoftUpdate (GameObject dispatcher) {
		currentBlinkTime += Time.deltaTime;
		currentTotalTime += Time.deltaTime;

		if (currentTotalTime < timeToBlinkFor) {
			if (currentBlinkTime >= timeBetweenStates) {
				mesh.enabled = !mesh.enabled;
				currentBlinkTime = 0;
			}
		} else {
			BossDefeatEffectManager.instance.MakeCoinPlumes(transform.position);
			enabled = false;
		}
	}
}
