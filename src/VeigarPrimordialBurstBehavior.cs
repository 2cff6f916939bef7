/*
 * Runs the primordial burst attack as a loop. Each cycle follows the player for a tracking time,
 * then enables the charge behavior; charge enables fire, and fire's OnDisable sets
 * ableToPerformShot again. After numTimesToShoot cycles it waits timeToWaitAfterShots, asks
 * VeigarBossManager for a new action and disables itself. modifier shortens the tracking time and
 * speeds up the vertical follow.
 */
using UnityEngine;

public class VeigarPrimordialBurstBehavior : MonoBehaviour
{
	public int numTimesToShoot;

	public float timeToTrack;
	public float followSpeed;

	public float timeToWaitAfterShots;
	
	[HideInInspector]
	public bool ableToPerformShot;
	
	public float modifier;
	
	private float modifiedTimeToTrack;
	
	private FollowPlayerBehavior follow;
	private VeigarChargePrimordialBurstBehavior charge;
	
	private int numTimesShot;
	private float currentTimeTracked;
	
	private float currentTimeWaiting;
	
	void Awake ()
	{
		follow = GetComponent<FollowPlayerBehavior>();
		charge = GetComponent<VeigarChargePrimordialBurstBehavior>();
	}
	
	void OnEnable()
	{
		ableToPerformShot = false;
		
		numTimesShot = 0;
		currentTimeTracked = 0;
		currentTimeWaiting = 0;
		
		// Example: timeToTrack 2, followSpeed 4, modifier 0.25 gives 1.5 seconds of tracking at
		// ySpeed 5.
		modifiedTimeToTrack = timeToTrack * (1 - modifier);
		follow.ySpeed = followSpeed * (1 + modifier);
		
		follow.enabled = false;
		charge.enabled = false;
		
		ableToPerformShot = true;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		
		if (follow != null)
		{
			follow.enabled = false;
		}
		if (charge != null)
		{
			charge.enabled = false;
		}
	}

	void SoftUpdate(GameObject dispatcher)
	{
		if (ableToPerformShot)
		{
			if (!follow.enabled)
			{
				// Counts started cycles. Example: numTimesToShoot 3 gives three tracking cycles,
				// and the fourth increment starts the wait. The counter keeps rising each frame
				// during the wait.
				numTimesShot++;
				if (numTimesShot > numTimesToShoot)
				{
					currentTimeWaiting += Time.deltaTime;
					if (currentTimeWaiting >= timeToWaitAfterShots)
					{
						VeigarBossManager.instance.SetNewAction();
						enabled = false;
					}
				}
				else
				{
					follow.enabled = true;
					currentTimeTracked = 0;
				}
			}
			else if (follow.enabled)
			{
				currentTimeTracked += Time.deltaTime;
				
				if (currentTimeTracked >= modifiedTimeToTrack)
				{
					follow.enabled = false;
					charge.enabled = true;
					
					// The loop stays paused here until the fire behavior's OnDisable sets this
					// flag back to true.
					ableToPerformShot = false;
				}
			}
		}
	}
}
