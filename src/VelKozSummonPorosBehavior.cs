/*
 * Waits 0.01 seconds of soft updates, then enables the lane manager, asks the boss manager for a
 * new action and disables itself. The null checks let it run when either singleton is absent.
 */
using UnityEngine;

public class VelKozSummonPorosBehavior : MonoBehaviour
{
	private float timeToWait;

	private void OnEnable()
	{
		timeToWait = 0.01f;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject e)
	{
		timeToWait -= Time.deltaTime;

		if (timeToWait <= 0)
		{
			SummonPoros();
		
			if (VelKozBossManager.instance != null)
			{
				VelKozBossManager.instance.SetNewAction();
			}

			enabled = false;
		}
	}
	
	public void SummonPoros()
	{
		if (LaneManager.instance != null)
		{
			LaneManager.instance.enabled = true;
		}
	}
}
