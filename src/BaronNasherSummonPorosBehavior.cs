/*
 * Once 0.01 s of SoftUpdate time has passed, re-enables the lane manager, asks the Baron's manager
 * for its next action if that manager exists, and switches itself off.
 */
using UnityEngine;

public class BaronNasherSummonPorosBehavior : MonoBehaviour
{
	private float timeToWait;
	
	void OnEnable()
	{
		timeToWait = 0.01f;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject e)
	{
		timeToWait -= Time.deltaTime;
		if (timeToWait <= 0)
		{
			SummonPoros();
			
			if (BaronNasherBossManager.instance != null)
			{
				BaronNasherBossManager.instance.SetNewAction();
			}
			
			// Switching off again means the next enable restarts the wait.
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
