/*
 * When enabled, clears VelKoz's hit flag, marks the boss defeated and starts the blink for
 * timeToBlinkFor seconds. When that time passes it spawns coin plumes and disables itself. The
 * disable returns this object to its pool, clears the VelKoz bundle's pools and destroys the coin
 * trail pool.
 */
using UnityEngine;

public class VelKozBlinkAndDestroyBehavior : MonoBehaviour
{
	public float timeToBlinkFor;
	
	private float currentTotalTime;
	
	private GameObjectPool pool;

	void Awake ()
	{
		// Unity appends "(Clone)" to instantiated objects, so it is stripped to find the pool by
		// prefab name.
		pool = PrefabManager.instance.ObjectPool(name.Replace("(Clone)", string.Empty));
	}
	
	void OnEnable()
	{
		VelKozBossManager.instance.isBeingHit = false;
		BossManager.instance.DefeatBoss();
		VelKozAnimationController.instance.SetBlinkEnabled(true, timeToBlinkFor);
		
		currentTotalTime = 0;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		
		if (pool != null)
		{
			pool.Unspawn(gameObject);
		}
		
		PrefabManager.instance.ClearPoolsForBundle("VelKoz");
		PrefabManager.instance.ObjectPool("coinTrail").DestroyPool();
	}

	void SoftUpdate(GameObject dispatcher)
	{
		currentTotalTime += Time.deltaTime;
		if (currentTotalTime >= timeToBlinkFor)
		{
			BossDefeatEffectManager.instance.MakeCoinPlumes(transform.position);
			enabled = false;
		}
	}
}
