/*
 * Counts down timeToPrep while playing a charging animation and showing a pooled warning that
 * follows the acidCharge point. It then turns itself off and enables BaronNasherFireAcidBehavior.
 * BaronNasherAcidBehavior enables it after tracking, and its OnDisable returns the warning to the
 * pool.
 */
using System;

using UnityEngine;

using Random = UnityEngine.Random;

public class BaronNasherPrepAcidBehavior : MonoBehaviour
{
	public float timeToPrep;
	BaronNasherFireAcidBehavior acid;
	GameObject warning;
	GameObjectPool warningPool;
	float timeSpentPrepping;
	void Awake()
	{
		acid = GetComponent<BaronNasherFireAcidBehavior>();
	}

	void OnEnable()
	{
		if (warningPool == null)
		{
			warningPool = PrefabManager.instance.ObjectPool("acidWarning");
		}
		timeSpentPrepping = timeToPrep;
		BaronNasherAnimationController.instance.PlayChargingAcidAnimation();
		if (warning == null)
		{
			// The warning is placed 0.01 below acidCharge and 0.01 further along z.
			MakeWarning(new Vector3(BaronNasherAnimationController.instance.acidCharge.position.x,
					                BaronNasherAnimationController.instance.acidCharge.position.y - 0.01f,
					                BaronNasherAnimationController.instance.acidCharge.position.z + 0.01f));
		}
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		if (warning != null && warningPool != null)
		{
			warningPool.Unspawn(warning);
		}
		warning = null;
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void SoftUpdate(GameObject dispatcher)
	{
		timeSpentPrepping -= Time.deltaTime;
		if (timeSpentPrepping <= 0f)
		{
			// Prep is disabled before the fire behaviour is enabled, because the fire behaviour's
			// OnEnable spawns the projectile only while prep.enabled is false.
			enabled = false;
			acid.enabled = true;
		}
	}
	
	void MakeWarning(Vector3 position)
	{
		warning = warningPool.Spawn(Vector3.zero);
		FollowTargetScript warningFollow = warning.GetComponent<FollowTargetScript>();
		// Position and target are set while FollowTargetScript is off, so re-enabling it starts
		// following acidCharge from the new spot.
		warningFollow.enabled = false;
		warning.transform.position = position;
		warningFollow.target = BaronNasherAnimationController.instance.acidCharge;
		warningFollow.enabled = true;
		tk2dSpriteAnimator warningAnim = warning.GetComponent<tk2dSpriteAnimator>();
		warningAnim.PlayFrom("acid_warning", 0f);
	}
}
