/*
 * Runs the acid attack as a loop shared with the prep and fire behaviours on the same object. Each
 * cycle turns on FollowPlayerBehavior for a tracking window. It then enables
 * BaronNasherPrepAcidBehavior and clears ableToPerformShot. The fire behaviour sets that flag
 * again when it finishes, which starts the next cycle. After numTimesToShoot cycles it waits
 * timeToWaitAfterShots, asks BaronNasherBossManager for a new action and disables itself.
 */
using System;

using UnityEngine;

using Random = UnityEngine.Random;

public class BaronNasherAcidBehavior : MonoBehaviour
{
	public int numTimesToShoot;
	public float timeToTrack;
	public float followSpeed;
	public float timeToWaitAfterShots;
	[HideInInspector] public bool ableToPerformShot;
	public float modifier;
	float modifiedTimeToTrack;
	FollowPlayerBehavior follow;
	BaronNasherPrepAcidBehavior prep;
	int numTimesShot;
	float currentTimeTracked,
		  currentTimeWaiting;
	void Awake()
	{
		follow = GetComponent<FollowPlayerBehavior>();
		prep = GetComponent<BaronNasherPrepAcidBehavior>();
	}

	void OnEnable()
	{
		ableToPerformShot = true;
		numTimesShot = 0;
		currentTimeTracked = 0f;
		currentTimeWaiting = 0f;
		// A larger modifier shortens tracking and speeds up following: timeToTrack 2 and modifier
		// 0.25 give 1.5 seconds at 1.25 times followSpeed.
		modifiedTimeToTrack = timeToTrack * (1f - modifier);
		follow.ySpeed = followSpeed * (1f + modifier);
		
		follow.enabled = false;
		prep.enabled = false;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (BaronNasherAnimationController.instance != null)
		{
			BaronNasherAnimationController.instance.PlayRunningAnimation(false, 1f);
		}
		if (follow != null)
		{
			follow.enabled = false;
		}
		if (prep != null)
		{
			prep.enabled = false;
		}
	}
	
	void SoftUpdate(GameObject dispatcher)
	{
		if (ableToPerformShot)
		{
			if (!follow.enabled)
			{
				// Counted as each cycle starts. With numTimesToShoot 3 it reads 1 to 3 on the
				// three tracking starts and 4 on the next tick, which switches to the wait; it
				// keeps rising during the wait, so that branch stays taken.
				numTimesShot++;
				if (numTimesShot > numTimesToShoot)
				{
					currentTimeWaiting += Time.deltaTime;
					if (currentTimeWaiting >= timeToWaitAfterShots)
					{
						BaronNasherBossManager.instance.SetNewAction();
						enabled = false;
					}
				}
				else
				{
					follow.enabled = true;
					currentTimeTracked = 0f;
				}
			}
			else if (follow.enabled)
			{
				currentTimeTracked += Time.deltaTime;
				if (currentTimeTracked >= modifiedTimeToTrack)
				{
					follow.enabled = false;
					prep.enabled = true;
					ableToPerformShot = false;
				}
			}
		}
	}
}
