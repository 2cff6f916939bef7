/*
 * Fires one acid shot in the single frame it is enabled. While prep is not running it spawns a
 * pooled acid projectile at the acidCharge point. It then plays the firing animation and sound and
 * disables itself at once.
 */
using System;

using UnityEngine;

using Random = UnityEngine.Random;

public class BaronNasherFireAcidBehavior : MonoBehaviour
{
	GameObjectPool acidPool;
	BaronNasherPrepAcidBehavior prep;
	float currentTime;
	BaronNasherAcidBehavior acid;

	void Awake()
	{
		prep = GetComponent<BaronNasherPrepAcidBehavior>();
		acid = GetComponent<BaronNasherAcidBehavior>();
	}

	void OnEnable()
	{
		if (acidPool == null)
		{
			acidPool = PrefabManager.instance.ObjectPool("acid");
		}
		if (!prep.enabled)
		{
			GameObject acidObject;
			acidObject = acidPool.Spawn(BaronNasherAnimationController.instance.acidCharge.position);
			acidObject.transform.Translate(0.2f, 0f, 0f);
			acidObject.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
			acidObject.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("acid_projectile", 0);
			acidObject.GetComponent<MissileMovementBehavior>().enabled = true;
		}
		BaronNasherAnimationController.instance.PlayAcidFiringAnimation();
		
		BPRSoundManager.instance.PlaySound(Constants.instance.BARON_SPIT_ACID_SOUND, 1f);
		
		enabled = false;
	}
	
	void OnDisable()
	{
		// Re-arms BaronNasherAcidBehavior, so its next SoftUpdate starts another tracking cycle or
		// the final wait.
		acid.ableToPerformShot = true;
	}
}
