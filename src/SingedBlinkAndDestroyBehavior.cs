using UnityEngine;

/// <summary>
/// Blinks the defeated boss, then bursts into coins and frees Singed's pools.
/// </summary>
public class SingedBlinkAndDestroyBehavior : MonoBehaviour {

	public float timeToBlinkFor;

	private float currentTotalTime;
	private GameObjectPool pool;

	void Awake() {
		// Pool names match prefab names, so the "(Clone)" suffix is taken off.
		pool = PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty));
	}
	
	void OnEnable() {
		SingedBossManager.instance.isBeingHit = false;
		// Defeat is reported at the start of the blink, not when the coins appear.
		BossManager.instance.DefeatBoss();
		SingedAnimationController.instance.SetBlinkEnabled(true, timeToBlinkFor);
		
		currentTotalTime = 0f;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

		if (pool != null) {
			pool.Unspawn(gameObject);
		}
		
		// The Singed pools and the coin trail pool are cleared on any disable, including
		// teardown.
		PrefabManager.instance.ClearPoolsForBundle("Singed");
		
		PrefabManager.instance.ObjectPool("coinTrail").DestroyPool();
	}
	
	void SoftUpdate(GameObject dispatcher) {
		currentTotalTime += Time.deltaTime;
		
		if (currentTotalTime >= timeToBlinkFor) {
			BossDefeatEffectManager.instance.MakeCoinPlumes(transform.position);
			enabled = false;
		}
	}
}
